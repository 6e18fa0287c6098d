/*
 * Declares the base contract that each shown figure and segment interface extends: an ID, an ARGB
 * colour, a user payload, validity and selectability state, several 64-bit masks, and hit-testing
 * and bounds queries.
 */
namespace CadDrawControl
{
	public interface IDrawObject
	{
		object UserObject { get; set; }
		int ID { get; set; }
		uint ARGB { get; set; }

		bool IsValid { get; }//有效性
		bool IsSelectable { get; set; }//是否允许选中
		ulong SelectBitMask { get; set; }//Mask1 //第几图形片段可选中
		ulong DrawBitMask { get; set; }//Mask2 //第几图形片段可显示
		ulong DrawBitMaskText { get; set; }//Mask3 文本可见性
		uint ExtBitMask { get; set; }//扩展掩码状态


		void DoOffset(float x, float y);//移动
		/// <summary>
		/// Distance, IsInside and IsTouch all take both a select mask and a draw mask, so a hit
		/// result can depend on which masked parts are counted.
		/// </summary>
		double Distance(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) ptHit);//选取确定算法，和测量使用算法
		bool IsInside(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxP1, (float x, float y) boxP2, bool fDefault);//选取方框确定算法
		bool IsTouch(ulong uiSelectMask, ulong uiDrawMask, (float x, float y) boxLeftBottom, (float x, float y) boxRightTop);//全接触
		(bool fIsOK, float xMin, float yMin, float xMax, float yMax) GetDrawnMinMax(ulong ulDispMask);//绘制矩形框

	}
}
