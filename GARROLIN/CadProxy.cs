/*
 * Defines draw items flagged as proxies; one subclass does nothing on Add or Del except set its
 * CAD element database's IsModified flag.
 */
using GARROLIN;
using xframe;

namespace GARROLIN
{
	public class CadYousoProxy_ : DrawItemBase
	{
		public CadYousoProxy_(YousoUI.CadYousoDB cadYousoDB, JDT.JDTFile.ItemBase jdtItem = null) : base(cadYousoDB, jdtItem, null)
		{
			isProxyItem = true;
		}
		public CadYousoProxy_(DrawItemBase sour, bool fClone) : base(sour, null, fClone)
		{
		}
	}

	public class CadYousoProxyIsModify:CadYousoProxy_
	{
		public bool isModifyBefore, isModifyAfter;
		public CadYousoProxyIsModify(YousoUI.CadYousoDB cadYousoDB, bool isModifyBefore, bool isModifyAfter) : base(cadYousoDB, null)
		{
			this.isModifyBefore = isModifyBefore;
			this.isModifyAfter = isModifyAfter;
		}
		/// <summary>
		/// Add applies the stored after value and Del restores the before value, so the same item
		/// switches the flag both ways.
		/// </summary>
		public override void Add(XDataBase db)
		{
			cadYousoDB.IsModified = isModifyAfter;
		}
		public override void Del(XDataBase db)
		{
			cadYousoDB.IsModified = isModifyBefore;
		}

	}
}
