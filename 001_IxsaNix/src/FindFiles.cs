/*
 * Walks a single file or a folder tree breadth first, level by level, and hands each file whose
 * extension passes CheckExtension to OperateFile. Both hooks are virtual; ListingFileNameWith
 * instead installs delegates for one call and then puts back the ones it found. A negative result
 * from OperateFile stops the walk and is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IxsaNix {
    // 指定したフォルダ以下のファイルを探してリストに載せる.
    public class FindFiles {
        public delegate bool ChkExtFunc(string ext);
        public delegate int OpFileFunc(string fname);

        // 無制限では、最大 他に影響なし。1で同レベル含めて１つまで。2で２レベル先の下層含む.
        public int MaxDepth = -1;

        protected OpFileFunc mOpFile = null;
        protected ChkExtFunc mChkExt = null;

        //-1: error.
        public virtual int ListingFileName(string pathname, string srchpat = "*.*") {
            FileAttributes attr;
            // A path whose attributes cannot be read, such as one that does not exist, gives 0,
            // the same result as a finished walk.
            try { attr = File.GetAttributes(pathname); }
            catch (Exception) { return 0; }
            if ((attr & FileAttributes.Directory) != FileAttributes.Directory) {
                // 単体のファイルを指定された時の処理
                if (CheckExtension(Path.GetExtension(pathname))) {
                    return OperateFile(pathname);
                }
                return 0;
            }
            // subF holds the folders of the current level; the walk starts with the given folder
            // alone at depth 0.
            List<string> subF = new List<string>();
            subF.Add(pathname);
            int depth = 0;
            int r = 0;
            while (subF.Count > 0) {
                // このレベルの次を取得しておく
                List<string> nextSubF = new List<string>();
                // このレベルの操作
                foreach (string pathStr in subF) {
                    foreach (string fname in Directory.GetFiles(pathStr, srchpat)) {
                        if (CheckExtension(Path.GetExtension(fname))) {
                            if ((r = OperateFile(fname)) < 0) { return r; }
                        }
                    }
                    // Subfolders are queued only while the next level is within MaxDepth, and
                    // hidden ones are left out together with everything below them.
                    if (MaxDepth < 0 || depth + 1 < MaxDepth) {
                        foreach (string d in Directory.GetDirectories(pathStr)) {
                            attr = File.GetAttributes(d);
                            if ((attr & FileAttributes.Hidden) != FileAttributes.Hidden) {
                                nextSubF.Add(d);
                            }
                        }
                    }
                }
                // 次のリストを取り込む
                subF = nextSubF;
                nextSubF = null;

                depth++;
                // Traced: MaxDepth 0 or 1 processes only the starting folder's files, because this
                // check comes after the first level; 2 adds its direct subfolders; a negative
                // value walks until no folders remain.
                if (MaxDepth >= 0 && depth >= MaxDepth) {
                    break;
                }
            }
            return 0;
        }

        // 拡張子を指定. falseは操作しない
        protected virtual bool CheckExtension(string ext) {
            return mChkExt == null || mChkExt(ext);
        }
        // ファイル操作 -1 で打ち切り. できるだけ継承して動作を作る.
        protected virtual int OperateFile(string filename) {
            if (mOpFile != null) {
                return mOpFile(filename);
            }
            return 0;
        }

        // OperateFileを継承して動作を作らないとき用に、付け足す.
        public int ListingFileNameWith(string fname,
                                  OpFileFunc op,
                                  ChkExtFunc chkext,
                                  string srchpat="*.*") {
            // The previous delegates are saved and restored, so a completed call leaves mOpFile
            // and mChkExt as they were. A null chkext lets every extension pass, and a null op
            // does nothing per file and returns 0.
            OpFileFunc opOld = mOpFile;
            ChkExtFunc chkOld = mChkExt;

            mOpFile = op;
            mChkExt = chkext;
            int r = ListingFileName(fname, srchpat);

            mOpFile = opOld;
            mChkExt = chkOld;
            return r;
        }
    }
}
