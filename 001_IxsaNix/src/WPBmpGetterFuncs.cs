/*
 * Tracks a position in a list of files, plus an offset inside the current file, and lets callers
 * move, copy, compare and subtract such positions. Next, Prev and MoveToIndex wrap the index
 * against NumFiles and then reset every per-file field, so NumFiles has to be set before moving.
 * IsSamePos looks only at Index and SubPos, while IsChanged looks at every field. A constants
 * class names the kinds of file, and a static helper turns x,y pixel coordinates into a row-major
 * index.
 */
using System;


namespace IxsaNix
{
    /// <summary>
    /// リスト位置を保持する
    /// </summary>
    public class WPListIndexState
    {

        /// <summary>
        /// 静止画Bitmapの取得位置を直接指定しているか
        /// </summary>
        public const int SubPosState_DirectPos = 1;

        /// <summary>
        /// 静止画Bitmapの取得位置が「正規化した位置」であるか(0.0-1.0 で、1.0ならば動画の末尾)
        /// </summary>
        public const int SubPosState_Normalize = 2;

        /// <summary>
        /// リストのファイルパス数の内、何番目の位置にいるかを表す(0オリジン)
        /// </summary>
        public int Index;

        /// <summary>
        /// リストのファイルパス数
        /// </summary>
        public int NumFiles;

        /// <summary>
        /// ファイル名ループカウント
        /// </summary>
        public int Count;

        /// <summary>
        /// ファイル名毎の、ファイル内のオフセット位置(呼び出し後はオフセット位置)
        /// </summary>
        public double SubPos;

        /// <summary>
        /// ファイル内位置の状態
        /// </summary>
        public int SubPosState;

        /// <summary>
        /// ファイル位置の総数
        /// </summary>
        public double SubPosDuration;

        /// <summary>
        /// 毎秒のファイル位置の総数
        /// </summary>
        public double SubPosFrameRate;

        /// <summary>
        /// 拡張子の状態を表す
        /// </summary>
        public int FileExtType;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WPListIndexState()
        {
        }

        /// <summary>
        /// 代入によるコンストラクタ
        /// </summary>
        /// <param name="ori">代入元</param>
        public WPListIndexState(WPListIndexState ori)
        {
            // All fields are value types, so the new object shares no later changes with ori; a
            // null ori throws inside Set.
            Set(ori);
        }

        /// <summary>
        /// 代入演算子処理
        /// </summary>
        /// <param name="ori">代入元</param>
        public void Set(WPListIndexState ori)
        {
            // Fields are copied one by one, so a field added to the class must also be added here
            // and in IsChanged, or clones and change checks will miss it.
            this.Index = ori.Index;
            this.NumFiles = ori.NumFiles;
            this.Count = ori.Count;
            this.SubPos = ori.SubPos;
            this.SubPosState = ori.SubPosState;
            this.FileExtType = ori.FileExtType;
            this.SubPosDuration = ori.SubPosDuration;
            this.SubPosFrameRate = ori.SubPosFrameRate;
        }

        /// <summary>
        /// 等値比較クローン
        /// </summary>
        /// <returns>同一値のクローン</returns>
        public WPListIndexState Clone()
        {
            return new WPListIndexState(this);
        }

        /// <summary>
        /// 取り出し位置の比較(リスト位置と動画の位置を見る)
        /// </summary>
        /// <param name="tgt">比較先</param>
        /// <returns>等値: 真</returns>
        public bool IsSamePos(WPListIndexState tgt)
        {
            // Count, SubPosState, FileExtType, duration and frame rate are ignored, so two states
            // at the same file and offset match even if those differ; SubPos uses exact double
            // equality.
            if (tgt.Index != this.Index)
            {
                return false;
            }
            if (tgt.SubPos != this.SubPos)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 一式の比較(全プロパティを見る)
        /// </summary>
        /// <param name="tgt">比較先</param>
        /// <returns>等値であれば偽: 非等値時真</returns>
        public bool IsChanged(WPListIndexState tgt)
        {
            // Checks stop at the first differing field; the result is true on any difference and
            // false only when all eight fields are equal.
            if (tgt.Index != this.Index)
            {
                return true;
            }
            if (tgt.NumFiles != this.NumFiles)
            {
                return true;
            }
            if (tgt.Count != this.Count)
            {
                return true;
            }
            if (tgt.SubPos != this.SubPos)
            {
                return true;
            }
            if (tgt.SubPosState != this.SubPosState)
            {
                return true;
            }
            if (tgt.FileExtType != this.FileExtType)
            {
                return true;
            }
            if (tgt.SubPosDuration != this.SubPosDuration)
            {
                return true;
            }
            if (tgt.SubPosFrameRate != this.SubPosFrameRate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 減算して値を作る。subPosStateは引かれる側の値
        /// </summary>
        /// <param name="src">引かれる</param>
        /// <param name="tgt">引く</param>
        /// <returns>演算後の値</returns>
        public static WPListIndexState operator -(WPListIndexState src, WPListIndexState tgt)
        {
            // The copy of src carries NumFiles, SubPosState, FileExtType, duration and frame rate
            // over unchanged; only Index, SubPos and Count are recomputed below.
            WPListIndexState s = new WPListIndexState(src);
            s.Index = src.Index - tgt.Index;
            if (s.Index != 0)
            {
                // Across different files an offset difference has no meaning, so it is zeroed;
                // Count keeps src's value. Example: src Index 3, SubPos 5.0 minus tgt Index 1
                // gives Index 2, SubPos 0.
                s.SubPos = 0;
            }
            else
            {
                // Same file: src SubPos 5.0 minus tgt SubPos 2.5 gives 2.5, and Count becomes the
                // difference of the two counts.
                s.SubPos = src.SubPos - tgt.SubPos;
                s.Count = src.Count - tgt.Count;
            }
            return s;
        }

        /// <summary>
        /// ファイル名(index)の大小比較
        /// </summary>
        /// <param name="tgt">比較先</param>
        /// <returns>-1:目標よりも小さい 0:等しい 1:目標より大きい</returns>
        public int CmpIndex(WPListIndexState tgt)
        {
            // Only Index is ordered; SubPos plays no part, so two offsets in the same file compare
            // as 0.
            if (Index < tgt.Index)
            {
                return -1;
            }
            if (Index > tgt.Index)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// index部の下にある値ををクリアする
        /// </summary>
        private void clearUnderIndex()
        {
            // Resets everything below Index, leaving Index and NumFiles untouched; typeNONE is 0,
            // the same as a fresh object's value.
            Count = 0;
            SubPos = 0;
            SubPosState = 0;
            FileExtType = WPFileExtType.typeNONE;
            SubPosDuration = 0;
            SubPosFrameRate = 0;
        }

        /// <summary>
        /// 次へ移動
        /// </summary>
        public void Next()
        {
            // Wraps to the first file: with NumFiles 3, Index 2 becomes 3 and then 0; with
            // NumFiles 0 it also ends at 0.
            this.Index++;
            if (Index >= this.NumFiles)
            {
                Index = 0;
            }
            // The per-file fields are cleared even when the index wraps or stays the same, such as
            // with a single file.
            clearUnderIndex();
        }

        /// <summary>
        /// 前へ移動
        /// </summary>
        public void Prev()
        {
            // Wraps to the last file: Index 0 becomes -1 and then NumFiles - 1; with NumFiles 0
            // that is -1, which the inner check pulls back to 0.
            this.Index--;
            if (Index < 0)
            {
                Index = this.NumFiles - 1;
                if (Index < 0)
                {
                    Index = 0;
                }
            }
            clearUnderIndex();
        }

        /// <summary>
        /// 位置を指定する
        /// </summary>
        /// <param name="index">位置</param>
        public void MoveToIndex(int index)
        {
            // An out-of-range index is not reduced modulo NumFiles: with NumFiles 3, index 5 goes
            // to 0 rather than 2, and any negative index goes to the last file.
            Index = index;
            if (Index >= this.NumFiles)
            {
                Index = 0;
            }
            else if (Index < 0)
            {
                Index = this.NumFiles - 1;
                if (Index < 0)
                {
                    Index = 0;
                }
            }
            clearUnderIndex();
        }

        /// <summary>
        /// インデックスを確認する
        /// </summary>
        public void CheckIndexNumFiles()
        {
            // Unlike MoveToIndex, this clears the per-file fields only when Index was out of
            // range, so a still-valid position keeps its offset; for example, Index 4 becomes 0
            // once NumFiles drops to 3.
            if (Index >= this.NumFiles)
            {
                Index = 0;
                clearUnderIndex();
            }
            else if (Index < 0)
            {
                Index = this.NumFiles - 1;
                if (Index < 0)
                {
                    Index = 0;
                }
                clearUnderIndex();
            }
        }
    }


    /// <summary>
    /// ファイル拡張子の状態を保持する
    /// </summary>
    public class WPFileExtType
    {
        /// <summary>
        /// 状態なし
        /// </summary>
        public const int typeNONE = 0;

        /// <summary>
        /// 通常の静止画
        /// <para>例えば:PNG/BMP/JPEG</para>
        /// </summary>
        public const int typePict = 1;

        /// <summary>
        /// 動画
        /// <para>例えば:AVI/WMV/MPEG...</para>
        /// </summary>
        public const int typeMovie = 2;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WPFileExtType()
        {
        }

    }


    /// <summary>
    /// Bitmapの状態を取得するメソッドが集まった参考クラス
    /// </summary>
    public class WPBmpGetterFuncs
    {


        /// <summary>
        /// Bitmap上のピクセル位置の通し番号(index)を取得する
        /// </summary>
        /// <param name="dx">取得したい位置(x)</param>
        /// <param name="dy">取得したい位置(y)</param>
        /// <param name="w">Bitmapの横幅(pixel)</param>
        /// <param name="h">Bitmapの縦幅(pixel)</param>
        /// <returns>ピクセル位置の通し番号</returns>
        public static int index_offset(int dx, int dy, int w, int h)
        {
            // Row-major layout: dx 2, dy 3 in a bitmap 10 pixels wide gives 2 + 3 * 10 = 32; dx is
            // expected in 0..w-1.
            return dx + dy * w;
        }

    }

}
