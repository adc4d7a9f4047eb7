/*
 * Holds a rectangle in coordinates normalized to a base size, plus a corner code, so a layout
 * chosen at one resolution can be rescaled to another. The constructors and the SetXY/SetWH
 * methods divide pixel values by a base width and height, and GetRect multiplies back by a target
 * size. GetValueString and SetValueByString save and restore the values as a comma-separated,
 * culture-invariant string. GetShowString gives a readable form in thousandths.
 */
using System;
using System.Globalization;

using System.Drawing;//for RectangleF

namespace IxsaNix
{
    public class SelRectParam
    {
        public enum PosCode
        {
            Code_LT = 0,
            Code_RT,
            Code_LB,
            Code_RB
        }
        private SelRectParam.PosCode mPosType;
        private RectangleF mRect = new RectangleF(0f, 0f, 0.13125f, 0.23333333f);
        public SelRectParam()
        {
        }
        public SelRectParam(SelRectParam src)
        {
            mPosType = src.mPosType;
            mRect = src.mRect;
        }
        public void SetFrom(SelRectParam src)
        {
            mPosType = src.mPosType;
            mRect = src.mRect;
        }

        /// <summary>
        /// Example: x 1096, y 16, w 168, h 168 on a 1280×720 base stores X 0.85625, Y about 0.0222,
        /// width 0.13125 and height about 0.2333.
        /// </summary>
        public SelRectParam(int x, int y,
            int w, int h,
            int basew, int baseh,
            PosCode code =PosCode.Code_LT)
        {
            mPosType = code;
            SetXYByBaseWH(x, y, basew, baseh);
            SetWHByBaseWH(w, h, basew, baseh);
        }
        public void SetPosType(PosCode code)
        {
            mPosType = code;
        }

        public void SetXYByBaseWH(int x,int y,int basew,int baseh)
        {
            // Float division means a base of 0 yields infinity or NaN instead of throwing.
            mRect.X = (float)x / (float)basew;
            mRect.Y = (float)y / (float)baseh;
        }
        public void SetWHByBaseWH(int w,int h,int basew,int baseh)
        {
            mRect.Width = (float)w / (float)basew;
            mRect.Height = (float)h / (float)baseh;
        }

        public PosCode GetPosType()
        {
            return mPosType;
        }

        /// <summary>
        /// Truncates toward zero instead of rounding, and the corner code does not affect the
        /// result. Example: Left 0.25 with tgtw 1000 gives x 250.
        /// </summary>
        public Rectangle GetRect(int tgtw, int tgth)
        {
            return new Rectangle(
                (int)(mRect.Left * tgtw),
                (int)(mRect.Top * tgth),
                (int)(mRect.Width * tgtw),
                (int)(mRect.Height * tgth));
        }

        private string PosCodeToString(PosCode code)
        {
            if (code == PosCode.Code_LT) return "LT";
            if (code == PosCode.Code_RT) return "RT";
            if (code == PosCode.Code_LB) return "LB";
            if (code == PosCode.Code_RB) return "RB";
            return "UNKNOWN";
        }
        public string GetShowString()
        {
            // Each normalized value is shown in thousandths, truncated, so 0.85625 shows as 856.
            int x = (int)(mRect.X * 1000);
            int y = (int)(mRect.Y * 1000);
            int w = (int)(mRect.Width * 1000);
            int h = (int)(mRect.Height * 1000);
            return x.ToString() + " , " + y.ToString() + " , "
                + w.ToString() + " , " + h.ToString() + " : " + PosCodeToString(mPosType);
        }
        public string GetValueString()
        {
            // SetValueByString reads this format back: the tag Norm, then X, Y, Width and Height
            // in invariant culture so the decimal separator is always a period, then the corner
            // code.
            return "Norm,"
                + mRect.X.ToString(CultureInfo.InvariantCulture) + ","
                + mRect.Y.ToString(CultureInfo.InvariantCulture) + ","
                + mRect.Width.ToString(CultureInfo.InvariantCulture) + ","
                + mRect.Height.ToString(CultureInfo.InvariantCulture) + ","
                + PosCodeToString(mPosType);
        }

        public int SetValueByString(string str)
        {
            // Needs at least five fields, and the first one (the tag) is not checked. Returns -1
            // and leaves the object unchanged when fields are missing or any number fails to
            // parse; a null string throws from Split.
            string[] slist = str.Split(',');
            if (slist.Length < 5) return -1;
            string sbasetype = slist[0];//"Norm"
            float x, y, w, h;
            if (!float.TryParse(slist[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(slist[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                || !float.TryParse(slist[3], NumberStyles.Float, CultureInfo.InvariantCulture, out w)
                || !float.TryParse(slist[4], NumberStyles.Float, CultureInfo.InvariantCulture, out h)) return -1;
            mRect = new RectangleF(x, y, w, h);
            string styp = "";
            // The sixth field is optional and only its first space- or tab-separated word is used.
            // A missing or unrecognized code falls back to LT.
            if (slist.Length >= 6)
            {
                char[] splt = { ' ', '\t' };
                string[] sws = slist[5].Split(splt, StringSplitOptions.RemoveEmptyEntries);
                if (sws.Length > 0)
                {
                    styp = sws[0];
                }
            }
            if (styp == "LT")
            {
                mPosType = PosCode.Code_LT;
            }
            else if (styp == "RT")
            {
                mPosType = PosCode.Code_RT;
            }
            else if (styp == "LB")
            {
                mPosType = PosCode.Code_LB;
            }
            else if (styp == "RB")
            {
                mPosType = PosCode.Code_RB;
            }
            else
            {
                mPosType = PosCode.Code_LT;
            }
            return 0;
        }

        /// <summary>
        /// Edge accessors in normalized units; normR is X + Width and normB is Y + Height.
        /// </summary>
        public float normL()
        {
            return mRect.Left;
        }
        public float normT()
        {
            return mRect.Top;
        }
        public float normR()
        {
            return mRect.Right;
        }
        public float normB()
        {
            return mRect.Bottom;
        }
    }
}
