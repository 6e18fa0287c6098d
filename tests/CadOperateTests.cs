using CadOperate;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The drag rules of the view job (CadOperateBaseView left+right drag: fit / zoom out / zoom in
    /// by drag direction) and the drag start of CadEventServer, through CadOperate.MouseUtil.
    /// The input classes themselves hold WPF-typed members and do not load under Mono.
    /// </summary>
    public class CadOperateTests
    {
        [Fact]
        public void ViewDragDirectionPicksTheZoomAction()
        {
            (float x, float y) start = (100, 100);
            // Screen Y grows downward: moving to (120, 80) is right and up.
            (float x, float y) rightUp = (120, 80);
            (float x, float y) leftUp = (80, 80);
            (float x, float y) rightDown = (120, 120);
            (float x, float y) leftDown = (80, 120);

            // FIT: right-up or left-down.
            Assert.True(MouseUtil.IsDeltaMousePos(rightUp, start, (1f, 1f)));
            Assert.True(MouseUtil.IsDeltaMousePos(leftDown, start, (-1f, -1f)));
            // 縮小: left-up only.
            Assert.True(MouseUtil.IsDeltaMousePos(leftUp, start, (-1f, 1f)));
            Assert.False(MouseUtil.IsDeltaMousePos(rightUp, start, (-1f, 1f)));
            // 拡大: right-down only.
            Assert.True(MouseUtil.IsDeltaMousePos(rightDown, start, (1f, -1f)));
            Assert.False(MouseUtil.IsDeltaMousePos(leftDown, start, (1f, -1f)));
            // A purely horizontal drag picks no action, and a move within the 1 dot margin neither.
            Assert.False(MouseUtil.IsDeltaMousePos((130, 100), start, (1f, 1f)));
            Assert.False(MouseUtil.IsDeltaMousePos((101, 99), start, (1f, 1f)));
        }

        [Fact]
        public void DragDistanceIsSquaredAndYIsFlipped()
        {
            // CadEventServer starts a drag once DeltaPos > 8, i.e. about 2.83 dots.
            Assert.Equal(25d, MouseUtil.DeltaPos((3, 4), (0, 0)));
            Assert.False(MouseUtil.DeltaPos((2, 2), (0, 0)) > 8);
            Assert.True(MouseUtil.DeltaPos((3, 0), (0, 0)) > 8);
            Assert.Equal((0d, 10d), MouseUtil.DeltaMousePosXY((10, 20), (10, 30)));
        }
    }
}
