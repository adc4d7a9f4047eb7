/*
 * Tests WPGroups in two parts. The first adds group names with AddIfNewWpGrp, reorders them with
 * MoveGroupName and deletes the current group. The second builds a temp tree with files at three
 * depths, including a dot-prefixed png and a txt, adds the folder to a WPList, and checks the
 * counts Cache_Setup returns for depths 0, 2 and 3.
 */
using System;
using System.IO;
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
            // A new name gives a positive result, and a name that already exists gives -1.
            Assert.True(g.AddIfNewWpGrp("A") > 0);
            g.AddIfNewWpGrp("B");
            g.AddIfNewWpGrp("C");
            Assert.Equal(-1, g.AddIfNewWpGrp("B"));          // 既存は追加しない
            // Moving index 2 to 0 turns A,B,C into C,A,B, and a successful move returns 1.
            Assert.Equal(1, g.MoveGroupName(2, 0));           // 先頭へ
            Assert.Equal(new[] { "C", "A", "B" }, g.GetWpGrpNames());
            // Moving index 0 to 2 turns C,A,B back into A,B,C.
            Assert.Equal(1, g.MoveGroupName(0, 2));           // 末尾へ
            Assert.Equal(new[] { "A", "B", "C" }, g.GetWpGrpNames());
            Assert.Equal(0, g.MoveGroupName(0, 3));           // 範囲外は何もしない
            // B is made current before it is deleted, so the test can check that deleting the
            // current group leaves getCurrentWpList null.
            g.setCurrentWpGrpName("B");
            g.DeleteWpGrp("B");
            Assert.False(g.IsWpGrp("B"));
            Assert.Null(g.getCurrentWpList());
            Assert.Equal(new[] { "A", "C" }, g.GetWpGrpNames());
        }

        [Fact]
        public void FolderEntry_IsSearchedDownToTheDepth_ForPictureExtensionsOnly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ixsanix-find-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub", "sub2"));
            foreach (string f in new[] { "a.png", ".hidden.png", "x.txt", Path.Combine("sub", "b.jpg"), Path.Combine("sub", "sub2", "c.png") })
            {
                File.WriteAllText(Path.Combine(dir, f), "");
            }
            // The static extension setup runs before the WPFileNameExt instance is created and
            // passed to Cache_Setup.
            WPFileNameExt.SetupExtensions();
            WPFileNameExt.AfterLoadDefaultExts();
            WPFileNameExt ext = new WPFileNameExt();
            WPGroups.WPList list = new WPGroups.WPList("G");
            list.Add(dir);
            // The same list is set up three times with growing depths, and the count rises from 1
            // to 2 to 3.
            Assert.Equal(1, list.Cache_Setup(ext, 0));      // フォルダ下を検索しない
            Assert.Equal(2, list.Cache_Setup(ext, 2));
            Assert.Equal(3, list.Cache_Setup(ext, 3));
            Directory.Delete(dir, true);
        }
    }
}
