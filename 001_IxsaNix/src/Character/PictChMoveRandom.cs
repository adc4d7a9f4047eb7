/*
 * Builds randomized motion scripts for picture characters as sequences of key frames, each holding
 * x, y, z, angle, scale and a duration, added to a PictChMoveLines. The base class works as a
 * factory: CreateMyContent casts the environment and render info and calls the virtual
 * makeMoveLines. It then hands back the filled PictChMoveLines with the next phase and a
 * scale-resetting finally callback attached. The add_ helpers read a working DrawInfo and most of
 * them update it, so each step starts where the previous one left off. Subclasses override
 * makeMoveLines to pick other mixes of steps, and PictChMoveRandomDefault picks a subclass by the
 * picture's effect name.
 */
using System;
using System.Drawing;


using IxsaNix.Character;


namespace IxsaNix.Character
{
    /// <summary>
    /// All subclasses and all calls share one static Random, so the random sequence is shared
    /// across every instance.
    /// </summary>
    class PictChMoveRandom : PictChMove
    {
        //ランダム
        protected static Random rnd = new Random();

        /// <summary>
        /// Does nothing and returns 0; the motion this class builds lives in the PictChMoveLines
        /// returned by CreateMyContent, not in this object.
        /// </summary>
        public override int Setup(IEnviron env, IMoveInf posinf)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 without moving anything; see CreateMyContent for where the key frames are
        /// produced.
        /// </summary>
        public override int Move(IEnviron env, IRenderInf renderinf)
        {
            return 0;
        }

        /// <summary>
        /// Always reports status 0.
        /// </summary>
        public override int MoveStat()
        {
            return 0;

        }

        /// <summary>
        /// Always returns CallerInf.Empty; the real next phase is set on the returned
        /// PictChMoveLines in CreateMyContent.
        /// </summary>
        public override CallerInf NextPhaseCaller()
        {
            return CallerInf.Empty;
        }

        /// <summary>
        /// Leaves posinf untouched and returns 0.
        /// </summary>
        public override int GetLastPosInf(IMoveInf posinf)
        {
            return 0;
        }

        public override PictChMove CreateMyContent(IEnviron ienv, CallerInf ruleinf, IRenderInf rinf, PictCh parent)
        {
            // Both casts use 'as', so an argument of another type becomes null, and makeMoveLines
            // then returns a PictChMoveLines with no key frames.
            PictChEnv env = ienv as PictChEnv;
            PictChEnv.DrawInfo drawinf = rinf as PictChEnv.DrawInfo;

            // The virtual call lets each subclass supply its own pattern while sharing the phase
            // and callback wiring below.
            PictChMoveLines re = makeMoveLines(env, drawinf);

            // The rule info passed in becomes the follow-on phase of the new motion, not of this
            // factory object.
            re.SetNextPhase(ruleinf);
            // Registers CallFinallyFunc so the scale changes made by moves such as add_ZMove are
            // undone when the motion finishes.
            re.SetCallFinally(CallFinallyFunc);

            return re;
        }

        /// <summary>
        /// Empty on purpose for this factory object; the finally work is attached to the returned
        /// PictChMoveLines instead.
        /// </summary>
        public override void CallFinally(IEnviron ienv, IRenderInf rinf, IMoveInf posinf)
        {
        }

        /// <summary>
        /// Ignores the delegate; CreateMyContent sets the callback directly on the PictChMoveLines
        /// it creates.
        /// </summary>
        public override void SetCallFinally(CallFinallyDelegate func)
        {
        }

        /// <summary>
        /// Resets scale to 1.0 on both the render info and the position info, each only when its
        /// cast succeeds and its scale is not already 1.0; other types are ignored.
        /// </summary>
        public void CallFinallyFunc(PictChMove mov, IEnviron ienv, IRenderInf rinf, IMoveInf posinf)
        {
            PictChEnv.DrawInfo drawinf = rinf as PictChEnv.DrawInfo;
            if (drawinf != null)
            {
                if (drawinf.Scale != 1.0f) drawinf.SetScale(1.0f);
            }
            PictChEnv.PosInf pinf = posinf as PictChEnv.PosInf;
            if (pinf != null)
            {
                if (pinf.Scale != 1.0f) pinf.Scale = 1.0f;
            }
        }
        //----フラグ定数
        public static int ChgFlg_PosXY = 1 << 1 | 1 << 0;
        /// <summary>
        /// Bits 0 and 1 together (value 3) mark the XY position; the other flags take one bit each,
        /// and add_MoveCenter tests them with a bitwise AND.
        /// </summary>
        public static int ChgFlg_PosZ = 1 << 2;
        public static int ChgFlg_Angle = 1 << 3;
        public static int ChgFlg_Scale = 1 << 4;
        /// <summary>
        /// All eight low bits (255), so it also covers bits that no flag here uses.
        /// </summary>
        public static int ChgFlg_All = (1 << 8) - 1;
        /// <summary>
        /// 255 with bit 2 cleared gives 251, which resets X, Y, angle and scale but keeps Z.
        /// </summary>
        public static int ChgFlg_XYAS = ChgFlg_All & ~ChgFlg_PosZ;  //ZをのぞいたX,Y,Angle,Scale

        //----基本動作パーツ
        protected PointF random_movepos_x( Rectangle cliprect,Rectangle base_rect,Point base_center)
        {
            // Picks a uniform absolute x inside the clip and turns it into an offset from the base
            // centre; the returned y is always 0, so a move built from it also puts the y offset
            // back to 0.
            float x = ((float)rnd.NextDouble() * cliprect.Width) + cliprect.X;
            float ax = x - base_center.X;
            return new PointF(ax, 0);
        }
        protected PointF random_movepos_y(Rectangle cliprect, Rectangle base_rect, Point base_center)
        {
            // Same as random_movepos_x but on the vertical axis; the returned x offset is 0.
            float y = ((float)rnd.NextDouble() * cliprect.Height) + cliprect.Y;
            float ay = y - base_center.Y;
            return new PointF(0, ay);
        }
        protected PointF random_movepos_xy(Rectangle cliprect, Rectangle cur_rect, Point base_center)
        {
            // Two independent uniform draws give a point anywhere in the clip, returned as an
            // offset from base_center; e.g. clip (0,0,800,600) and centre (400,300) give offsets
            // in [-400,400) by [-300,300).
            float x = ((float)rnd.NextDouble() * cliprect.Width) + cliprect.X;
            float y = ((float)rnd.NextDouble() * cliprect.Height) + cliprect.Y;
            float ax = x - base_center.X;
            float ay = y - base_center.Y;
            return new PointF(ax, ay);
        }

        /// <summary>
        /// Returns a uniform value in [-range, range) minus base_angle; cur_angle is not read.
        /// Example: a draw of 0.75 gives (0.25*2*90) = 45, and with base_angle 30 the result is 15.
        /// </summary>
        protected float random_rotate(float base_angle,float cur_angle,float range=90f)
        {
            float d = ((float)(rnd.NextDouble() - 0.5)) *2.0f* range;
            return d - base_angle;
        }
        /// <summary>
        /// Lazily built lookup from a direction number 0-8 to a unit step; index 0 is (0,0), and
        /// the rest cover the eight neighbours.
        /// </summary>
        private static Point[] num2dir9 = null;
        private static void setup_num2dir9()
        {
            // Builds the table only on first use; later calls reuse it.
            if (num2dir9 == null)
            {
                num2dir9 = new Point[]{
                new Point(0,0),new Point(1,0),new Point(-1,0)
                ,new Point(0,1),new Point(1,1),new Point(-1,1)
                ,new Point(0,-1),new Point(1,-1),new Point(-1,-1)};
            }
        }
        protected PointF random_movepos_dir9(Rectangle cliprect, Rectangle cur_rect, Point base_center,int dirval)
        {
            setup_num2dir9();
            // dirval must lie in 0..8, or the array access throws.
            Point dir = num2dir9[dirval];
            float x = 0f;
            float y = 0f;
            // For each axis a positive step places the point before the near edge, a negative step
            // past the far edge, and zero anywhere inside the clip. The outside cases add half the
            // rect size plus 1 and up to one more rect size, so the whole rect ends up outside.
            // Example: clip X 0, width 100 gives x in (-151, -51].
            if (dir.X > 0)
            {
                // Width / 2 is integer division, so odd widths lose half a pixel before the float
                // conversion.
                x = (float)(cliprect.X - cur_rect.Width / 2) - 1.0f - (float)(rnd.NextDouble() * cur_rect.Width);
            }
            else if (dir.X < 0)
            {
                x = (float)(cliprect.Right + cur_rect.Width / 2) + 1.0f + (float)(rnd.NextDouble() * cur_rect.Width);
            }
            else
            {
                x = (float)cliprect.X + (float)(rnd.NextDouble() * cliprect.Width);
            }
            if (dir.Y > 0)
            {
                y = (float)(cliprect.Y - cur_rect.Height / 2) - 1.0f - (float)(rnd.NextDouble() * cur_rect.Height);
            }
            else if (dir.Y < 0)
            {
                y = (float)(cliprect.Bottom + cur_rect.Height / 2) + 1.0f + (float)(rnd.NextDouble() * cur_rect.Height);
            }
            else
            {
                y = (float)cliprect.Y + (float)(rnd.NextDouble()*cliprect.Height);
            }
            // As in the other helpers, the absolute point is returned as an offset from
            // base_center.
            return new PointF(x - base_center.X, y - base_center.Y);
        }
        protected PointF random_movepos_outclip(Rectangle cliprect, Rectangle cur_rect, Point base_center)
        {
            // Next(8)+1 yields 1..8, so index 0 (no offset on either axis) is never chosen and the
            // point always lies outside the clip on at least one axis.
            int dir = rnd.Next(8) + 1;
            return random_movepos_dir9(cliprect, cur_rect, base_center, dir);
        }
        protected PointF random_movepos_outclip4(Rectangle cliprect, Rectangle cur_rect, Point base_center)
        {
            // Maps 0,1,2,3 to table indices 1,2,3,6, which are (1,0), (-1,0), (0,1) and (0,-1), so
            // only the four straight sides are used, never a corner.
            int pick = rnd.Next(4);
            int dir = pick < 3 ? pick+1:6;
            return random_movepos_dir9(cliprect, cur_rect, base_center, dir);
        }


        //---------------移動パーツ
        //左から入って、右から抜ける
        protected void add_move_L(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float basetime)
        {
            //左から入る
            //clip を横切る
            Rectangle srect = tmpDrawinf.GetBaseRect();
            // Positions in these move helpers are offsets from the base rect's centre, which is
            // why scenter is subtracted from every absolute coordinate.
            PointF scenter = PictChEnv.DrawInfo.GetRectCenterF(srect);
            Rectangle drect = tmpDrawinf.TargetRect();
            PointF dcenter = PictChEnv.DrawInfo.GetRectCenterF(drect);
            // Half the target rect's diagonal is the margin used to start or end fully outside the
            // clip, whatever the rotation.
            double drlen = Math.Sqrt(drect.Width * drect.Width + drect.Height * drect.Height);
            float x, y, z, dur;

            //最初の位置
            float scrpos = dcenter.X - scenter.X;
            // Durations scale with distance over the clip width: with width 800 and basetime 10, a
            // 400-pixel leg takes 5; a zero width falls back to basetime for each leg.
            float pitch = (float)cliprect.Width;
            // First key frame sits left of the clip by half the diagonal; its duration is measured
            // from the target offset to this start point.
            x = (float)(cliprect.X - scenter.X - drlen * 0.5);
            y = tmpDrawinf.CenterPointF.Y;
            z = tmpDrawinf.Z;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //to 右del
            scrpos = x;
            // The second key frame crosses to the same margin beyond the right edge, so this leg
            // spans the clip width plus the diagonal.
            x = (float)(cliprect.X - scenter.X + cliprect.Width + drlen * 0.5);
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //target
            scrpos = x;
            // The last leg returns to the target rect's offset; y, z, angle and scale stay
            // unchanged through all three key frames, and tmpDrawinf is not updated.
            x = dcenter.X - scenter.X;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }
        //左から入って、真ん中でとまる
        protected void add_move_LC(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float basetime)
        {
            //左から入る
            Rectangle srect = tmpDrawinf.GetBaseRect();
            PointF scenter = PictChEnv.DrawInfo.GetRectCenterF(srect);
            Rectangle drect = tmpDrawinf.TargetRect();
            PointF dcenter = PictChEnv.DrawInfo.GetRectCenterF(drect);
            double drlen = Math.Sqrt(drect.Width * drect.Width + drect.Height * drect.Height);
            float x, y, z, dur;

            //最初の位置
            float scrpos = dcenter.X - scenter.X;
            float pitch = (float)cliprect.Width;
            // Like add_move_L, but only two key frames: start off the left edge, then slide to the
            // target offset.
            x = (float)(cliprect.X - scenter.X - drlen * 0.5);
            y = tmpDrawinf.CenterPointF.Y;
            z = tmpDrawinf.Z;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //target
            scrpos = x;
            // Ends on the target offset; tmpDrawinf is left unchanged, so a following add_Wait
            // still uses its earlier centre.
            x = dcenter.X - scenter.X;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }
        //右から入って、真ん中でとまる
        protected void add_move_RC(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float basetime)
        {
            //右から入る
            Rectangle srect = tmpDrawinf.GetBaseRect();
            PointF scenter = PictChEnv.DrawInfo.GetRectCenterF(srect);
            Rectangle drect = tmpDrawinf.TargetRect();
            PointF dcenter = PictChEnv.DrawInfo.GetRectCenterF(drect);
            double drlen = Math.Sqrt(drect.Width * drect.Width + drect.Height * drect.Height);
            float x, y, z, dur;

            //最初の位置
            float scrpos = dcenter.X - scenter.X;
            float pitch = (float)cliprect.Width;
            y = tmpDrawinf.CenterPointF.Y;
            z = tmpDrawinf.Z;
            // Mirror of add_move_LC: the start point is half the diagonal past the clip's right
            // edge.
            x = (float)(cliprect.X - scenter.X + cliprect.Width + drlen * 0.5);
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //target
            scrpos = x;
            // Slides back to the target offset with a duration proportional to the distance over
            // the clip width.
            x = dcenter.X - scenter.X;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - x) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }
        //上から入って、真ん中でとまる
        protected void add_move_UC(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float basetime)
        {
            Rectangle srect = tmpDrawinf.GetBaseRect();
            PointF scenter = PictChEnv.DrawInfo.GetRectCenterF(srect);
            Rectangle drect = tmpDrawinf.TargetRect();
            PointF dcenter = PictChEnv.DrawInfo.GetRectCenterF(drect);
            double drlen = Math.Sqrt(drect.Width * drect.Width + drect.Height * drect.Height);
            float x, y, z, dur;

            //最初の位置
            float scrpos = dcenter.Y - scenter.Y;
            // Vertical counterpart of the left/right helpers: the pitch is the clip height and
            // only y changes.
            float pitch = (float)cliprect.Height;
            x = tmpDrawinf.CenterPointF.X;
            z = tmpDrawinf.Z;
            // The start is half the diagonal above the clip's top edge.
            y = (float)(cliprect.Y - scenter.Y - drlen * 0.5);
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - y) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //target
            scrpos = y;
            // Stops on the target's y offset; x stays at the current centre offset.
            y = dcenter.Y - scenter.Y;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - y) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }
        //下から入って、真ん中でとまる
        protected void add_move_DC(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float basetime)
        {
            Rectangle srect = tmpDrawinf.GetBaseRect();
            PointF scenter = PictChEnv.DrawInfo.GetRectCenterF(srect);
            Rectangle drect = tmpDrawinf.TargetRect();
            PointF dcenter = PictChEnv.DrawInfo.GetRectCenterF(drect);
            double drlen = Math.Sqrt(drect.Width * drect.Width + drect.Height * drect.Height);
            float x, y, z, dur;

            //最初の位置
            float scrpos = dcenter.Y - scenter.Y;
            float pitch = (float)cliprect.Height;
            x = tmpDrawinf.CenterPointF.X;
            z = tmpDrawinf.Z;
            // The start is half the diagonal below the clip's bottom edge.
            y = (float)(cliprect.Y - scenter.Y + cliprect.Height + drlen * 0.5);
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - y) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);

            //target
            scrpos = y;
            // Moves up to the target's y offset, timed against the clip height.
            y = dcenter.Y - scenter.Y;
            if (pitch != 0)
            {
                dur = Math.Abs(scrpos - y) / pitch * basetime;
            }
            else
            {
                dur = basetime;
            }
            mvlines.AddData(x, y, z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }

        //おわり
        protected void add_Wait(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float dur)
        {
            // A key frame repeating the current state, so the character holds still for dur.
            mvlines.AddData(tmpDrawinf.CenterPointF.X, tmpDrawinf.CenterPointF.Y, tmpDrawinf.Z, tmpDrawinf.Angle, tmpDrawinf.Scale, dur);
        }
        /// <summary>
        /// Resets the parts chosen by flgs to the base state (offset 0, z 0, angle 0, scale 1) and
        /// keeps the others as they are.
        /// </summary>
        protected void add_MoveCenter(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float dur, int flgs)
        {
            bool isMove = false;
            // These defaults are the values the selected components are reset to.
            float x = 0f, y = 0f, z = 0f, angle = 0f, scale = 1.0f;

            // A selected component only counts as a move when it differs from its reset value.
            // Example: with ChgFlg_PosXY and a centre of (10,0), isMove becomes true and the key
            // frame moves to (0,0) over dur.
            if ((flgs & ChgFlg_PosXY) > 0)
            {
                if (tmpDrawinf.CenterPointF.X != 0 || tmpDrawinf.CenterPointF.Y != 0) isMove = true;
            }
            else
            {
                x = tmpDrawinf.CenterPointF.X;
                y = tmpDrawinf.CenterPointF.Y;
            }
            if ((flgs & ChgFlg_PosZ) > 0)
            {
                if (tmpDrawinf.Z != 0) isMove = true;
            }
            else
            {
                z = tmpDrawinf.Z;
            }
            if ((flgs & ChgFlg_Angle) > 0)
            {
                if (tmpDrawinf.Angle != 0) isMove = true;
            }
            else
            {
                angle = tmpDrawinf.Angle;
            }
            if ((flgs & ChgFlg_Scale) > 0)
            {
                if (tmpDrawinf.Scale != 1.0f) isMove = true;
            }
            else
            {
                scale = tmpDrawinf.Scale;
            }

            // If nothing actually changes, the key frame is still added, but with zero duration,
            // so no time is spent.
            if (isMove)
            {
                mvlines.AddData(x, y, z, angle, scale, dur);
            }
            else
            {
                mvlines.AddData(x, y, z, angle, scale, 0.0f);
            }
            // tmpDrawinf is updated so later helpers start from the reset state.
            tmpDrawinf.SetCenterPos(x, y, z);
            tmpDrawinf.SetAngle(angle);
            tmpDrawinf.SetScale(scale);

        }

        protected void add_ZMove(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawinf, float addz, float dur)
        {
            float x, y, z, baseScale, frontZ;
            x = tmpDrawinf.CenterPointF.X;
            y = tmpDrawinf.CenterPointF.Y;
            z = tmpDrawinf.Z;
            baseScale = tmpDrawinf.Scale;
            // The pop-out point is 100 in front of the current z, and the scale is raised by 2
            // there.
            frontZ = z + 100.0f;
            float zoomScale;
            zoomScale = tmpDrawinf.Scale + 2.0f;
            // Timing is split 45%/10%/45%: rise to frontZ and zoom, hold, then settle at z+addz
            // with the original scale. For dur 3 the legs are 1.35, 0.3 and 1.35.
            mvlines.AddData(x, y, frontZ, tmpDrawinf.Angle, zoomScale, dur * 0.45f);
            mvlines.AddData(x, y, frontZ, tmpDrawinf.Angle, zoomScale, dur * 0.10f);
            mvlines.AddData(x, y, z + addz, tmpDrawinf.Angle, baseScale, dur * 0.45f);
            // Only z is written back; x, y, angle and scale end where they started.
            tmpDrawinf.SetZ(z + addz);
        }

        protected void add_Rotate1(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawInf, float dur)
        {
            PointF center = tmpDrawInf.CenterPointF;
            float z = tmpDrawInf.Z;
            float angle = tmpDrawInf.Angle;
            float add;
            // A coin flip picks the turn direction, and the start angle is normalized on the side
            // that keeps the turn near the centre: at most 180 for +360, at least -180 for -360.
            if (rnd.NextDouble() < 0.5)
            {
                add = 360.0f;
                // Example: an angle of 370 becomes 10, giving key frames 10, 370 over dur, and
                // then 10 again.
                while (angle > 180.0f)
                {
                    angle -= 360.0f;
                }
            }
            else
            {
                while (angle < -180.0f)
                {
                    angle += 360.0f;
                }
                add = -360.0f;
            }
            // The zero-duration key frames before and after the turn snap to the normalized angle,
            // so the full 360 turn ends visually where it started.
            mvlines.AddData(center.X, center.Y, z, angle, tmpDrawInf.Scale, 0.0f);
            mvlines.AddData(center.X, center.Y, z, angle+add, tmpDrawInf.Scale, dur);
            mvlines.AddData(center.X, center.Y, z, angle, tmpDrawInf.Scale, 0.0f);
            tmpDrawInf.SetAngle(angle);
        }
        protected void add_RandomMove(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawInf, float speed)
        {
            Rectangle base_rect = tmpDrawInf.GetBaseRect();
            Point base_center = PictChEnv.DrawInfo.GetRectCenter(base_rect);
            float baseangle = tmpDrawInf.GetBaseAngle();
            // Next(5) gives 0..4, so modes 0 and 1 together give the full-area move a 40% chance,
            // and each other mode 20%.
            int mode = rnd.Next(5);
            float z = tmpDrawInf.Z;
            switch (mode)
            {
                case 0:     //srcからtablet全体randomに
                case 1:
                    PointF pt = random_movepos_xy(cliprect, tmpDrawInf.TargetRect(), base_center);
                    // Every mode writes scale 1.0, so any earlier zoom is dropped over the move's
                    // duration.
                    mvlines.AddData(pt.X, pt.Y, z, tmpDrawInf.Angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt, z);
                    break;
                case 2:     //srcの角度baseangle+-90°
                    PointF pt2 = random_movepos_xy(cliprect, tmpDrawInf.TargetRect(), base_center);
                    // The new angle is the random offset minus the base angle (see random_rotate),
                    // not a change to the current angle.
                    float angle = random_rotate(baseangle, tmpDrawInf.TargetAngle(), 90f);
                    mvlines.AddData(pt2.X, pt2.Y, z, angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt2, z);
                    tmpDrawInf.SetAngle(angle);
                    break;
                case 3: //横move
                    // random_movepos_x returns y 0, so this sideways move also brings the y offset
                    // back to 0; case 4 does the same for x.
                    PointF pt3 = random_movepos_x(cliprect, tmpDrawInf.TargetRect(), base_center);
                    mvlines.AddData(pt3.X, pt3.Y, z, tmpDrawInf.Angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt3, z);
                    break;
                case 4: //縦move
                    PointF pt4 = random_movepos_y(cliprect, tmpDrawInf.TargetRect(), base_center);
                    mvlines.AddData(pt4.X, pt4.Y, z, tmpDrawInf.Angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt4, z);
                    break;
            }
        }
        protected void add_RandomMoveV2(PictChMoveLines mvlines, Rectangle cliprect, PictChEnv.DrawInfo tmpDrawInf, float speed)
        {
            Rectangle base_rect = tmpDrawInf.GetBaseRect();
            Point base_center = PictChEnv.DrawInfo.GetRectCenter(base_rect);
            float baseangle = tmpDrawInf.GetBaseAngle();
            // Same odds as add_RandomMove; only modes 3 and 4 differ.
            int mode = rnd.Next(5);
            float z = tmpDrawInf.Z;
            switch (mode)
            {
                case 0:     //srcからtablet全体randomに
                case 1:
                    PointF pt = random_movepos_xy(cliprect, tmpDrawInf.TargetRect(), base_center);
                    mvlines.AddData(pt.X, pt.Y, z, tmpDrawInf.Angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt, z);
                    break;
                case 2:     //srcの角度baseangle+-90°
                    PointF pt2 = random_movepos_xy(cliprect, tmpDrawInf.TargetRect(), base_center);
                    float angle = random_rotate(baseangle, tmpDrawInf.TargetAngle(), 90f);
                    mvlines.AddData(pt2.X, pt2.Y, z, angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt2, z);
                    tmpDrawInf.SetAngle(angle);
                    break;
                case 3: //その場で回転
                    // Rotates in place: the position comes from the current centre, and only the
                    // angle is written back.
                    PointF pt3 = tmpDrawInf.CenterPointF;
                    float angle3 = random_rotate(baseangle, tmpDrawInf.TargetAngle(), 90f);
                    mvlines.AddData(pt3.X, pt3.Y, z, angle3, 1.0f, speed);
                    tmpDrawInf.SetAngle(angle3);
                    break;
                case 4: //clip外へmove
                    // Sends the character fully outside the clip along one of the four sides; the
                    // stored centre then lies outside, so the next step starts from there.
                    PointF pt4 = random_movepos_outclip4(cliprect, tmpDrawInf.TargetRect(), base_center);
                    mvlines.AddData(pt4.X, pt4.Y, z, tmpDrawInf.Angle, 1.0f, speed);
                    tmpDrawInf.SetCenterPos(pt4, z);
                    break;
            }
        }


        //動作パターン
        protected virtual PictChMoveLines makeMoveLines(PictChEnv env, PictChEnv.DrawInfo drawinf)
        {
            // The lines start empty and stay that way if env or drawinf is null.
            PictChMoveLines m = new PictChMoveLines();
            if (env != null)
            {
                if (drawinf != null)
                {
                    // The add_ helpers read and write tmpDrawinf, not drawinf, so each step builds
                    // on the previous one's end state.
                    PictChEnv.DrawInfo tmpDrawinf = drawinf.CloneDrawInfo();
                    Rectangle cliprect = env.TgtRect;
                    // 90% of the time a single random move over 3 to 13 seconds; otherwise a z pop
                    // of plus or minus 2 over 3 seconds.
                    double r = rnd.NextDouble();
                    if (r < 0.9)
                    {
                        //3sec-13sec
                        float dur = (float)(rnd.NextDouble() * 10.0f + 3.0f);
                        add_RandomMove(m, cliprect, tmpDrawinf, dur);
                    }
                    else
                    {
                        float add;
                        if (rnd.NextDouble() < 0.5)
                        {
                            add = -2.0f;
                        }
                        else
                        {
                            add = 2.0f;
                        }
                        add_ZMove(m, cliprect, tmpDrawinf, add, 3.0f);
                    }
                }
            }
            return m;
        }
    }

    /// <summary>
    /// Same structure as the base pattern, but uses add_RandomMoveV2, which adds in-place rotation
    /// and exits off the clip.
    /// </summary>
    class PictChMoveRandomV2 : PictChMoveRandom
    {
        //動作パターン
        protected override PictChMoveLines makeMoveLines(PictChEnv env, PictChEnv.DrawInfo drawinf)
        {
            PictChMoveLines m = new PictChMoveLines();
            if (env != null)
            {
                if (drawinf != null)
                {
                    PictChEnv.DrawInfo tmpDrawinf = drawinf.CloneDrawInfo();
                    Rectangle cliprect = env.TgtRect;
                    // Same 90/10 split and timings as the base makeMoveLines.
                    double r = rnd.NextDouble();
                    if (r < 0.9)
                    {
                        //3sec-13sec
                        float dur = (float)(rnd.NextDouble() * 10.0f + 3.0f);
                        add_RandomMoveV2(m, cliprect, tmpDrawinf, dur);
                    }
                    else
                    {
                        float add;
                        if (rnd.NextDouble() < 0.5)
                        {
                            add = -2.0f;
                        }
                        else
                        {
                            add = 2.0f;
                        }
                        add_ZMove(m, cliprect, tmpDrawinf, add, 3.0f);
                    }
                }
            }
            return m;
        }
    }

    /// <summary>
    /// Pattern mostly made of a slow full spin.
    /// </summary>
    class PictChMoveRandomRotate : PictChMoveRandom
    {
        protected override PictChMoveLines makeMoveLines(PictChEnv env, PictChEnv.DrawInfo drawinf)
        {
            PictChMoveLines m = new PictChMoveLines();
            if (env != null)
            {
                if (drawinf != null)
                {
                    PictChEnv.DrawInfo tmpDrawinf = drawinf.CloneDrawInfo();
                    Rectangle cliprect = env.TgtRect;
                    //一応
                    if (rnd.NextDouble() < 0.1)
                    {
                        add_MoveCenter(m, cliprect, tmpDrawinf, (float)(1+rnd.NextDouble()*3), ChgFlg_PosXY);
                    }
                    // The full turn takes 18 to 68 seconds.
                    add_Rotate1(m, cliprect, tmpDrawinf, (float)(18 + rnd.NextDouble()*50));
                }
            }
            return m;
        }
    }

    /// <summary>
    /// Pattern that starts by pausing in place and then picks one of four kinds of motion.
    /// </summary>
    class PictChMoveRandomViewCenter : PictChMoveRandom
    {
        //動作パターン
        protected override PictChMoveLines makeMoveLines(PictChEnv env, PictChEnv.DrawInfo drawinf)
        {
            PictChMoveLines m = new PictChMoveLines();
            if (env != null)
            {
                if (drawinf != null)
                {
                    PictChEnv.DrawInfo tmpDrawinf = drawinf.CloneDrawInfo();
                    Rectangle cliprect = env.TgtRect;
                    // A 20% chance to reset X, Y, angle and scale (but not Z) over 2 seconds
                    // before the first pause.
                    if (rnd.NextDouble() < 0.2)
                    {
                        add_MoveCenter(m, cliprect, tmpDrawinf, 2, ChgFlg_XYAS);
                    }
                    // Every pattern starts with a 1-7 second hold.
                    add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                    // r splits the outcomes: under 0.1 another hold (10%), under 0.7 a pair of
                    // slides (60%), under 0.9 a spin over 8 to 58 seconds (20%), otherwise a z pop
                    // of plus or minus 10 over 3 to 6 seconds (10%).
                    double r = rnd.NextDouble();
                    if (r < 0.1)
                    {
                        add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                    }
                    else if (r < 0.7)
                    {
                        // Each of the four cases slides in from one side, waits, then slides in
                        // from the opposite side, with slides of 6 to 12 seconds each.
                        switch (rnd.Next(4))
                        {
                            case 0: //左から来て、次は右から来る
                                add_move_LC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                                add_move_RC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                break;
                            case 1: //右から来て、次は左から来る
                                add_move_RC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                                add_move_LC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                break;
                            case 2: //上から来て、次は下から来る
                                add_move_UC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                                add_move_DC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                break;
                            case 3:
                                add_move_DC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                add_Wait(m, cliprect, tmpDrawinf, (float)(1 + (rnd.NextDouble() * 6)));
                                add_move_UC(m, cliprect, tmpDrawinf, (float)(6 + rnd.NextDouble() * 6));
                                break;
                        }
                    }
                    else if (r < 0.9)
                    {
                        add_Rotate1(m, cliprect, tmpDrawinf, (float)(8 + rnd.NextDouble()*50));
                    }
                    else
                    {
                        float add;
                        if (rnd.NextDouble() < 0.5)
                        {
                            add = -10.0f;
                        }
                        else
                        {
                            add = 10.0f;
                        }
                        add_ZMove(m, cliprect, tmpDrawinf, add, (float)(3.0 + rnd.NextDouble() * 3));
                    }

                }
            }
            return m;
        }
    }

    /// <summary>
    /// Chooses among the other patterns by the parent's effect name, keeping one lazily created
    /// static instance per pattern.
    /// </summary>
    class PictChMoveRandomDefault : PictChMoveRandom
    {
        /// <summary>
        /// viewcenter
        /// </summary>
        private static PictChMoveRandomViewCenter mViewCenter = null;
        /// <summary>
        /// viewcenter
        /// </summary>
        public static PictChMove CreateViewCenter(IEnviron ienv, CallerInf ruleinf, IRenderInf rinf, PictCh parent)
        {
            // The instance is only a factory; each call still produces a fresh PictChMoveLines
            // through CreateMyContent.
            if (mViewCenter == null)
            {
                mViewCenter = new PictChMoveRandomViewCenter();
            }
            return mViewCenter.CreateMyContent(ienv, ruleinf, rinf, parent);
        }

        private static PictChMoveRandom mMoveRandom = null;
        /// <summary>
        /// Same lazy-instance pattern, using the base random-move pattern.
        /// </summary>
        public static PictChMove CreateRandom(IEnviron ienv, CallerInf ruleinf, IRenderInf rinf, PictCh parent)
        {
            if (mMoveRandom == null)
            {
                mMoveRandom = new PictChMoveRandom();
            }
            return mMoveRandom.CreateMyContent(ienv, ruleinf, rinf, parent);
        }
        private static PictChMoveRandomV2 mMoveRandomV2 = null;
        /// <summary>
        /// Same lazy-instance pattern for the V2 pattern.
        /// </summary>
        public static PictChMove CreateRandomV2(IEnviron ienv, CallerInf ruleinf, IRenderInf rinf, PictCh parent)
        {
            if (mMoveRandomV2 == null)
            {
                mMoveRandomV2 = new PictChMoveRandomV2();
            }
            return mMoveRandomV2.CreateMyContent(ienv, ruleinf, rinf, parent);
        }
        public override PictChMove CreateMyContent(IEnviron ienv, CallerInf ruleinf, IRenderInf rinf, PictCh parent)
        {
            // Returns null when there is no parent or the parent gives no picture data, so callers
            // must handle a missing motion.
            if (parent != null)
            {
                PictChMedia.PictWpData d = parent.GetPictWp();
                if (d != null)
                {
                    // The exact names are checked before the Contains test, so "viewcenter" and
                    // "viewtile" go to the view-centre pattern, while other names containing
                    // "view" fall through to the base random pattern.
                    if (d.EffectName == "viewcenter")
                    {
                        return CreateViewCenter(ienv, ruleinf, rinf, parent);
                    }
                    else if (d.EffectName == "viewtile")
                    {
                        return CreateViewCenter(ienv, ruleinf, rinf, parent);
                    }
                    else if (d.EffectName.Contains("view"))
                    {
                        return CreateRandom(ienv, ruleinf, rinf, parent);
                    }
                    else
                    {
                        // Any name without "view" gets the V2 pattern.
                        return CreateRandomV2(ienv, ruleinf, rinf, parent);
                    }
                }
            }
            return null;
        }

       
    }

}
