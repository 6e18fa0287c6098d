namespace CadDrawControl3D
{
    /// <summary>
    /// Root contract for every drawable object in the control.
    /// </summary>
    public interface IDrawObject
    {
        /// <summary>
        /// 【显式专用】销毁当前对象，一般需要显式销毁
        /// </summary>
        void Destroy();

        /// <summary>
        /// 【显式专用】主动清除渲染资源，以便于释放空间和重新绘制
        /// </summary>
        void ClearRenderResource();
    }
}
