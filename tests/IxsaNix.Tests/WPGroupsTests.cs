using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 壁紙グループの操作（追加・並び替え・削除）
    /// </summary>
    public class WPGroupsTests
    {
        [Fact]
        public void AddMoveAndDeleteGroups()
        {
            WPGroups g = new WPGroups();
            Assert.True(g.AddIfNewWpGrp("A") > 0);
            g.AddIfNewWpGrp("B");
            g.AddIfNewWpGrp("C");
            Assert.Equal(-1, g.AddIfNewWpGrp("B"));          // 既存は追加しない
            Assert.Equal(1, g.MoveGroupName(2, 0));           // 先頭へ
            Assert.Equal(new[] { "C", "A", "B" }, g.GetWpGrpNames());
            Assert.Equal(1, g.MoveGroupName(0, 2));           // 末尾へ
            Assert.Equal(new[] { "A", "B", "C" }, g.GetWpGrpNames());
            Assert.Equal(0, g.MoveGroupName(0, 3));           // 範囲外は何もしない
            g.setCurrentWpGrpName("B");
            g.DeleteWpGrp("B");
            Assert.False(g.IsWpGrp("B"));
            Assert.Null(g.getCurrentWpList());
            Assert.Equal(new[] { "A", "C" }, g.GetWpGrpNames());
        }
    }
}
