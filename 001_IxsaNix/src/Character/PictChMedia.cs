/*
 * Holds serializable descriptions of pictures for a set of screen effects, grouped per screen,
 * plus two routines that save the whole tree as XML or binary. Each effect derives from PictWpData
 * and exposes its pictures as layers of PictInfo entries: none, one, a flat array or a jagged
 * array. Each effect also reports a calculation weight. PictWpScreenList holds a leading list, one
 * PictWpList per screen and a trailing list, and SetupSumOfCalc walks them in that order, handing
 * each effect the running total, so it belongs after every effect is added. Bitmaps attached to
 * entries are owned by the tree: Dispose walks down and disposes them, while Clear only drops
 * references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Security.Principal;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

using IxsaNix.Properties;

namespace IxsaNix.Character {
	//--------------------------------------------------------------------------------
	public class PictChMedia {
		/// <summary>
		/// One picture placement: a source region of a bitmap, a destination rectangle and an
		/// angle. Bmp and BoneColor are marked NonSerialized, so the binary formatter skips them
		/// and only BmpFilePath carries the image reference into a binary save.
		/// </summary>
		[Serializable()]
		public class PictInfo : IDisposable {
			public Rectangle DestRect;
			public float Angle;
			public string BmpFilePath;
			public Rectangle SrcRect;
			[NonSerialized] public Bitmap Bmp;
			[NonSerialized] public Color BoneColor;

			/// <summary>
			/// Disposes the attached bitmap and nulls it, so a second call does nothing. A bitmap
			/// handed to several entries through the SetBmp-style setters becomes unusable for all
			/// of them once any one entry is disposed.
			/// </summary>
			public virtual void Dispose() {
				if (Bmp!=null) { Bmp.Dispose(); Bmp=null; }
			}
		}

		//--------------------------------------------------
		[Serializable()]
		public abstract class PictWpData : IDisposable {
			public string EffectName;
			public RectangleF DestRect;//PictInfoの配置
			public float Angle;//単位は、度
			public PointF OfsPos;//drawcalbackを、スクリーン座標的に、あっちこっちに移動するためのもの。いまは、背景画像のシームレスreplay用に使用する。
			public float Z;//値が低い、先に描画(奥から)
			
			public void SetDestRect(float x, float y, float w, float h) {
				DestRect = new RectangleF(x, y, w, h);
			}

			public void SetAngle(float angle) {
				Angle = angle;
			}
			public void SetOfsPos(float x, float y) {
				OfsPos = new PointF(x, y);
			}

			/// <summary>
			/// Pictures are addressed as (layer, index); the implementations in this file return
			/// null for a missing layer, row or entry rather than throwing on those.
			/// </summary>
			public abstract PictInfo GetPict(int layer, int index);
			public abstract int LayerCount();
			public abstract int PictCount(int layer);

			/// <summary>
			/// Returns this effect's weight and caches it for GetAmountOfCalc. startsum is the
			/// total of the effects before it; every override in this file ignores it.
			/// </summary>
			public abstract float CalcAmountOfCalc(float startsum);
			public abstract float GetAmountOfCalc();

			public abstract void Dispose();
		}

		//============================================================
		[Serializable()]
		public class PictWpNoPict : PictWpData {
			public PictWpNoPict() { }
			public PictWpNoPict(string name) {
				EffectName=name;
			}

			public void SetEffectName(string name) {
				EffectName=name;
			}

			/// <summary>
			/// An effect with no pictures reports zero layers, so a caller that loops over
			/// LayerCount and PictCount visits nothing.
			/// </summary>
			public override PictInfo GetPict(int layer, int index) {
				return null;
			}
			public override int LayerCount() {
				return 0;
			}
			public override int PictCount(int layer) {
				return 0;
			}

			/// <summary>
			/// The default weight is 1; the fill subclasses override it with 0.1.
			/// </summary>
			public override float CalcAmountOfCalc(float startsum) {
				return 1;
			}
			public override float GetAmountOfCalc() {
				return 1;
			}

			public override void Dispose() {
			}
		}
		//------------------------------------------------
		//PictInfo、ひとつ
		[Serializable()]
		public abstract class PictWpOne : PictWpData {
			/// <summary>
			/// The single entry is written under the element name PictInfo in XML output.
			/// </summary>
			[XmlElement("PictInfo")]
			public PictInfo mPict;

			public override PictInfo GetPict(int layer, int index) {
				return mPict;
			}
			public override int LayerCount() {
				return 1;
			}
			public override int PictCount(int layer) {
				// Reports one picture on layer 0 even while mPict is still null, so GetPict(0,0)
				// can return null despite a count of 1.
				if (layer==0) { return 1; }
				return 0;
			}

			/// <summary>
			/// Creates the entry only once, so repeated SetBmp calls overwrite the same entry and
			/// keep its DestRect.
			/// </summary>
			public void SetupPictInfo() {
				if (mPict==null) {
					mPict=new PictInfo();
				}
			}

			public override void Dispose() {
				if (mPict!=null) { mPict.Dispose(); mPict=null; }
			}
		}

		//------------------- 
		//PictInfo、一次元の配列
		[Serializable()]
		public abstract class PictWp1D : PictWpData {
			[XmlArray("PictInfo1D")]
			public PictInfo[] mPicts;
			/// <summary>
			/// The layer argument is ignored because there is only one row; a negative or too-large
			/// index yields null.
			/// </summary>
			public override PictInfo GetPict(int layer, int index) {
				if (mPicts==null) { return null; }
				if (index<0 || index>=mPicts.Length) { return null; }
				return mPicts[index];
			}
			public override int LayerCount() {
				if (mPicts==null) { return 0; }
				return 1;
			}
			public override int PictCount(int layer) {
				if (mPicts==null) { return 0; }
				return mPicts.Length;
			}
			
			/// <summary>
			/// Replaces the array without disposing the old entries. With alloc_elems false the
			/// slots stay null, and GetPict returns null for them.
			/// </summary>
			public void AllocPict(int num, bool alloc_elems) {
				mPicts=new PictInfo[num];
				if (alloc_elems) {
					for (int i=0;i<num;i++) {
						mPicts[i]=new PictInfo();
					}
				}
			}

			public override void Dispose() {
				if (mPicts!=null) { 
					for (int i=0;i<mPicts.Length;i++) { if (mPicts[i]!=null) { mPicts[i].Dispose(); mPicts[i]=null; } }
					mPicts=null; 
				}
			}
		}

		//-------------------
		//PictInfo、二次元の配列
		[Serializable()]
		public abstract class PictWpMulti : PictWpData {
			[XmlArray("PictInfo2D")]
			public PictInfo[][] mPicts; //[layer][index]
			/// <summary>
			/// Any layer past the row count, a row not yet allocated, or an index past that row's
			/// length yields null.
			/// </summary>
			public override PictInfo GetPict(int layer, int index) {
				if (mPicts==null) { return null; }
				if (mPicts.Length<=layer) { return null; }
				if (mPicts[layer]==null) { return null; }
				if (mPicts[layer].Length<=index) { return null; }
				return mPicts[layer][index];
			}
			public override int LayerCount() {
				if (mPicts==null) { return 0; }
				return mPicts.Length;
			}
			public override int PictCount(int layer) {
				return mPicts[layer].Length;
			}

			/// <summary>
			/// Creates the row table with every row null; AllocPict must then be called for each
			/// row before its entries can be set or read.
			/// </summary>
			public void AllocPictLayer(int num) {
				mPicts=new PictInfo[num][];
			}

			/// <summary>
			/// Replaces one row, which is only possible after AllocPictLayer has created the table.
			/// </summary>
			public void AllocPict(int layer, int num, bool alloc_elems) {
				mPicts[layer]=new PictInfo[num];
				if (alloc_elems) {
					for (int i=0;i<num;i++) {
						mPicts[layer][i]=new PictInfo();
					}
				}
			}

			/// <summary>
			/// Disposes every entry of every row, then drops the rows and the table.
			/// </summary>
			public override void Dispose() {
				if (mPicts!=null) { 
					for (int i=0;i<mPicts.Length;i++) {
						if (mPicts[i]!=null) {
							for (int j=0;j<mPicts[i].Length;j++) { 
								if (mPicts[i][j]!=null) { mPicts[i][j].Dispose(); }
								mPicts[i][j]=null; 
							}
							mPicts[i]=null;
						}
					}
					mPicts=null; 
				}
			}
		}

		//-------------------
		//いろんな視点  1画面全体中央にフェードイン
		[Serializable()]
		public class PictWp_ViewCenter : PictWpOne {
			//---------
			public PictWp_ViewCenter() {
				EffectName="viewcenter";
			}

			public override float CalcAmountOfCalc(float startsum) {
				return 1;
			}
			public override float GetAmountOfCalc() {
				return 1;
			}

			/// <summary>
			/// Creates the entry on first use and stores the bitmap with its source region;
			/// DestRect is left unchanged.
			/// </summary>
			public void SetBmp(Bitmap bmp, Rectangle rect) {
				SetupPictInfo();
				mPict.Bmp=bmp;
				mPict.SrcRect=rect;
			}
			/// <summary>
			/// With no entry yet, it returns null and Rectangle.Empty instead of throwing.
			/// </summary>
			public Bitmap GetBmp(out Rectangle rect) {
				if (mPict==null) { rect=Rectangle.Empty; return null; }
				rect=mPict.SrcRect; return mPict.Bmp;
			}
		}

		//スクリーンの中央固定で　時間とともにズームしていく
		[Serializable()]
		public class PictWp_ViewTile : PictWpMulti {
			/// <summary>
			/// Stays 0 until CalcAmountOfCalc runs; GetAmountOfCalc returns this cached value.
			/// </summary>
			private float mAmountOfCalc=0;
			public static int HorV_Horizontal=0, HorV_Vertical=1;
			/// <summary>
			/// These settings are private, so XmlSerializer, which writes only public members,
			/// leaves them out, while the binary save keeps them.
			/// </summary>
			private float MarginX;
			private float MarginY;
			private int HorV;
			private float DivN=1;
			public int SubPictNX, SubPictNY;//最終的な画像配置数
			public int SubPictCnX, SubPictCnY;//視点を合わせて欲しいPictの中心位置
			/// <summary>
			/// Bounding box of all tile destinations plus the margin, filled in by CalcSubWrapRect
			/// or set directly.
			/// </summary>
			public Rectangle SubWrapRect;
			//回転しない前提で、Margonとか見て、実際に見ている領域の大きさを求める 
			//ただ０度回転しかしない前提        回転行列の回数を減らすために。

			//---------
			public PictWp_ViewTile() {
				EffectName="viewtile";
			}

			//--------------------------------
			//startsum (this.sumofcalc がここに入る) からスタートして、自身が消費する分きっちり時間を使う上で、
			//累積けいさんりょうをいくつにするか計算する。スレッディングとかしなければ、start
			public override float CalcAmountOfCalc(float startsum) {
				//具体的な処理量算出方法は、踊るに合わせて。。
				//SubPictXXXから計算。
				mAmountOfCalc=0.1F*SubPictNX*SubPictNY; 

				// Each tile weighs 0.1, so a 4 by 3 grid gives 0.1*4*3 = 1.2.
				return mAmountOfCalc;
			}
			public override float GetAmountOfCalc() {
				return mAmountOfCalc;
			}

			//--------------------------------
			//設定系ファンクション 
			public void SetDivN(float divN) {
				DivN=divN;
			}
			public float GetDivN() {
				return DivN;
			}

			public void SetMargin(float mx,float my) {
				MarginX=mx; MarginY=my;
			}
			public void GetMargin(out float x,out float y) {
				x=MarginX; y=MarginY;
			}

			/// <summary>
			/// Any int is stored without checks; HorV_Horizontal (0) and HorV_Vertical (1) are the
			/// values offered.
			/// </summary>
			public void SetHorV(int typeHorV) {
				HorV=typeHorV;
			}
			public int GetHorV() {
				return HorV;
			}

			/// <summary>
			/// Must be called before the first SetSubPictBmp or SetSubPictRect, because SetupPicts
			/// sizes the tile row from these counts at that moment and later changes do not resize
			/// it.
			/// </summary>
			public void SetSubPictNum(int nx, int ny) {
				SubPictNX=nx; SubPictNY=ny;
			}
			public void SetSubPictCenterIndex(int cnx, int cny) {
				SubPictCnX=cnx; SubPictCnY=cny;
			}
			public void SetSubWrapRect(Rectangle rect) {
				SubWrapRect=rect;
			}
			/// <summary>
			/// Unions the DestRect of every allocated tile, then grows the box by the margin on
			/// each side. The float margins are truncated to int, so 10.7 acts as 10.
			/// </summary>
			public void CalcSubWrapRect(float marginx1,float marginy1) {
				Rectangle rect;
				int minx=0,miny=0,maxx=0,maxy=0;
				bool first_flg=false;
				int snx=SubPictNX;
				int sny=SubPictNY;
				PictInfo sub_pict_info;

				for (int iy=0;iy<sny;iy++) {
					for (int ix=0;ix<snx;ix++) {
						sub_pict_info=GetSubPictInfo(ix,iy);
						if (sub_pict_info!=null) {
							rect=sub_pict_info.DestRect;
							// The first tile found seeds the bounds so the starting zeros are not
							// part of the union. If no tile exists, the result is
							// (-mx,-my,2mx,2my) around the origin.
							if (first_flg==false) {
								minx=rect.X;miny=rect.Y;
								maxx=rect.Right;maxy=rect.Bottom;
								first_flg=true;
							} else {
								minx=Math.Min(minx ,rect.X);
								miny=Math.Min(miny ,rect.Y);
								maxx=Math.Max(maxx ,rect.Right);
								maxy=Math.Max(maxy ,rect.Bottom);
							}
						}
					}
				}
				// Tiles (0,0,100,50) and (100,0,100,50) with margins 10 and 5 give bounds 0..200
				// by 0..50, so the result is (-10,-5,220,60).
				SetSubWrapRect(new Rectangle(minx-(int)marginx1, miny-(int)marginy1, maxx-minx+(int)(marginx1*2), maxy-miny+(int)(marginy1*2)));
			}

			/// <summary>
			/// One layer holding SubPictNX*SubPictNY tiles, all created, which is why SubPictNum
			/// must be set first.
			/// </summary>
			private void SetupPicts() {
				AllocPictLayer(1);
				AllocPict(0,SubPictNX*SubPictNY,true);
			}

			/// <summary>
			/// Row-major index: with SubPictNX = 4, tile (ix=2, iy=1) maps to 1*4+2 = 6.
			/// </summary>
			private int IndexOfSubPictD2(int ix, int iy) {
				return iy*SubPictNX+ix;
			}

			public void SetSubPictBmp(int ix, int iy, Bitmap bmp, Rectangle srcrect) {
				int index;
				PictInfo pict;

				// Tiles are allocated lazily on the first setter call.
				if (mPicts==null) { SetupPicts(); }
				index=IndexOfSubPictD2(ix,iy);
				pict=GetPict(0,index);
				// An index past the allocated row makes GetPict return null, and the call then
				// does nothing.
				if (pict!=null) {
					pict.Bmp=bmp;
					pict.SrcRect=srcrect;
				}
			}
			public void SetSubPictRect(int ix, int iy, Rectangle destrect) {
				int index;
				PictInfo pict;

				if (mPicts==null) { SetupPicts(); }
				index=IndexOfSubPictD2(ix,iy);
				pict=GetPict(0,index);
				if (pict!=null) {
					pict.DestRect=destrect;
				}
			}
			/// <summary>
			/// Does not allocate, so before any setter has run this returns null for every tile.
			/// </summary>
			public PictInfo GetSubPictInfo(int ix, int iy) {
				int index;
				if (mPicts==null) { return null; }
				index=IndexOfSubPictD2(ix,iy);
				return GetPict(0,index);
			}
		} 

		//--------------------------------
		//回転木馬的な視点
		[Serializable()]
		public class PictWp_ViewFilm : PictWpMulti {
			private float mAmountOfCalc=0;
			public static int HorV_Horizontal=0, HorV_Vertical=1;
			private int HorV;
			private float DivN=1;
			public int SubPictNX, SubPictNY;//最終的な画像配置数
			public int SubPictCnX, SubPictCnY;//視点を合わせて欲しいPictの中心位置 SubPictNみたいな感じ。
			public Rectangle SubWrapRect;
			//回転しない前提で、Margonとか見て、実際に見ている領域の大きさを求める 
			//ただ０度回転しかしない前提        回転行列の回数を減らすために。
			public Size FilmSize;
			/// <summary>
			/// Number of film entries kept in layer 1; like the tile counts, it has to be set
			/// before the first setter allocates the layers.
			/// </summary>
			public int FilmLineCount;

			//---------
			public PictWp_ViewFilm() {
				EffectName="viewfilm";
			}

			//--------------------------------
			//startsum (this.sumofcalc がここに入る) からスタートして、自身が消費する分きっちり時間を使う上で、
			//累積けいさんりょうをいくつにするか計算する。スレッディングとかしなければ、start
			public override float CalcAmountOfCalc(float startsum) {
				//具体的な処理量算出方法は、踊るに合わせて。。
				//SubPictXXXから計算。
				mAmountOfCalc=(0.1F*SubPictNX+1)*SubPictNY;

				// Each row adds 0.1 per tile plus 1, so 4 by 3 tiles give (0.1*4+1)*3 = 4.2.
				return mAmountOfCalc;
			}
			public override float GetAmountOfCalc() {
				return mAmountOfCalc;
			}

			//--------------------------------
			//設定系ファンクション 
			public void SetDivN(float divN) {
				DivN=divN;
			}
			public float GetDivN() {
				return DivN;
			}

			public void SetHorV(int typeHorV) {
				HorV=typeHorV;
			}
			public int GetHorV() {
				return HorV;
			}

			public void SetSubPictNum(int nx, int ny) {
				SubPictNX=nx; SubPictNY=ny;
			}
			public void SetSubPictCenterIndex(int cnx, int cny) {
				SubPictCnX=cnx; SubPictCnY=cny;
			}
			public void SetSubWrapRect(Rectangle rect) {
				SubWrapRect=rect;
			}
			/// <summary>
			/// Film lines and tiles share one set of bounds and one first_flg, so the box covers
			/// both.
			/// </summary>
			public void CalcSubWrapRect(float marginx1, float marginy1) {
				Rectangle rect;
				int minx=0,miny=0,maxx=0,maxy=0;
				bool first_flg=false;
				int snx=SubPictNX;
				int sny=SubPictNY;
				PictInfo sub_pict_info;
				PictInfo film_pict_info;

				// Film entries are scanned first; the first one found seeds the bounds.
				for (int iy=0,filmlinecount=FilmLineCount;iy<filmlinecount;iy++) {
					film_pict_info=GetFilmPictInfo(iy);
					if (film_pict_info!=null) {
						rect=film_pict_info.DestRect;
						if (first_flg==false) {
							minx=rect.X;miny=rect.Y;
							maxx=rect.Right;maxy=rect.Bottom;
							first_flg=true;
						} else {
							minx=Math.Min(minx ,rect.X);
							miny=Math.Min(miny ,rect.Y);
							maxx=Math.Max(maxx ,rect.Right);
							maxy=Math.Max(maxy ,rect.Bottom);
						}
					}
				}

				// Tiles then extend the same bounds, and a tile seeds them only when no film entry
				// exists.
				for (int iy=0;iy<sny;iy++) {
					for (int ix=0;ix<snx;ix++) {
						sub_pict_info=GetSubPictInfo(ix,iy);
						if (sub_pict_info!=null) {
							rect=sub_pict_info.DestRect;
							if (first_flg==false) {
								minx=rect.X;miny=rect.Y;
								maxx=rect.Right;maxy=rect.Bottom;
								first_flg=true;
							} else {
								minx=Math.Min(minx ,rect.X);
								miny=Math.Min(miny ,rect.Y);
								maxx=Math.Max(maxx ,rect.Right);
								maxy=Math.Max(maxy ,rect.Bottom);
							}
						}
					}
				}
				SetSubWrapRect(new Rectangle(minx-(int)marginx1, miny-(int)marginy1, maxx-minx+(int)(marginx1*2), maxy-miny+(int)(marginy1*2)));
			}

			/// <summary>
			/// Layer 0 holds the tile grid and layer 1 holds FilmLineCount film entries, all
			/// created.
			/// </summary>
			private void SetupPicts() {
				AllocPictLayer(2);
				AllocPict(0,SubPictNX*SubPictNY,true);
				AllocPict(1,FilmLineCount,true);
			}

			private int IndexOfSubPictD2(int ix, int iy) {
				return iy*SubPictNX+ix;
			}

			public void SetSubPictBmp(int ix, int iy, Bitmap bmp, Rectangle srcrect) {
				int index;
				PictInfo pict;

				if (mPicts==null) { SetupPicts(); }
				index=IndexOfSubPictD2(ix,iy);
				pict=GetPict(0,index);
				if (pict!=null) {
					pict.Bmp=bmp;
					pict.SrcRect=srcrect;
				}
			}
			public void SetSubPictRect(int ix, int iy, Rectangle destrect) {
				int index;
				PictInfo pict;

				if (mPicts==null) { SetupPicts(); }
				index=IndexOfSubPictD2(ix,iy);
				pict=GetPict(0,index);
				if (pict!=null) {
					pict.DestRect=destrect;
				}
			}
			public PictInfo GetSubPictInfo(int ix, int iy) {
				int index;
				if (mPicts==null) { return null; }
				index=IndexOfSubPictD2(ix,iy);
				return GetPict(0,index);
			}

			public void SetFilmSize(Size size) {
				FilmSize=size;
			}
			public void SetFilmLineCount(int num) {
				FilmLineCount=num;
			}
			/// <summary>
			/// Allocates both layers if needed; a line past FilmLineCount yields no entry and the
			/// rectangle is dropped.
			/// </summary>
			public void SetFilmRect(int iline, Rectangle destrect) {
				PictInfo film;
				if (mPicts==null) { SetupPicts(); }
				film=GetPict(1,iline);
				if (film!=null) { film.DestRect=destrect; }
			}
			public void SetFilmBmp(int iline, Bitmap bmp, Rectangle srcrect) {
				PictInfo film;
				if (mPicts==null) { SetupPicts(); }
				film=GetPict(1,iline);
				if (film!=null) { film.Bmp=bmp; film.SrcRect=srcrect; }
			}
			/// <summary>
			/// Like GetSubPictInfo, this never allocates and returns null until a setter has run.
			/// </summary>
			public PictInfo GetFilmPictInfo(int iline) { 
				if (mPicts==null) { return null; }
				return GetPict(1, iline);
			}
		}

		//-------------------------------
		//染まる 外側から内側に染まる理由は？たまたま。
		[Serializable()]
		public class PictWp_ViewRoundFade : PictWpOne {
			public PictWp_ViewRoundFade() {
				EffectName="viewroundFade";
			}

			public override float CalcAmountOfCalc(float startsum) {
				return 1;
			}
			public override float GetAmountOfCalc() {
				return 1;
			}
			
			/// <summary>
			/// Same lazy single-entry setup as the other one-picture effects.
			/// </summary>
			public void SetBmp(Bitmap bmp, Rectangle rect) {
				SetupPictInfo();
				mPict.Bmp=bmp;
				mPict.SrcRect=rect;
			}
			public Bitmap GetBmp(out Rectangle rect) {
				if (mPict==null) { rect=Rectangle.Empty; return null; }
				rect=mPict.SrcRect; return mPict.Bmp;
			}
		}

		//--------------------------------
		//白画面から写真に変化する
		[Serializable()]
		public class PictWp_V2Photo : PictWpOne {
			/// <summary>
			/// Private, so only the binary save keeps it; defaults to 1.
			/// </summary>
			private float DivN=1;

			public PictWp_V2Photo() {
				EffectName="v2photo";
			}

			public override float CalcAmountOfCalc(float startsum) {
				return 1;
			}
			public override float GetAmountOfCalc() {
				return 1;
			}

			public void SetDivN(float divN) {
				DivN=divN;
			}
			public float GetDivN() {
				return DivN;
			}

			public void SetBmp(Bitmap bmp, Rectangle rect) {
				SetupPictInfo();
				mPict.Bmp=bmp;
				mPict.SrcRect=rect;
			}
			public Bitmap GetBmp(out Rectangle rect) {
				if (mPict==null) { rect=Rectangle.Empty; return null; }
				rect=mPict.SrcRect; return mPict.Bmp;
			}
		}
		//---------------------------------
		//染まる 外側から内側に染まる理由は？たまたま。
		[Serializable()]
		public class PictWp_V2RoundFade : PictWpOne {
			private float DivN=1;

			public PictWp_V2RoundFade() {
				EffectName="v2roundFade";
			}

			public override float CalcAmountOfCalc(float startsum) {
				return 1;
			}
			public override float GetAmountOfCalc() {
				return 1;
			}

			public void SetDivN(float divN) {
				DivN=divN;
			}
			public float GetDivN() {
				return DivN;
			}

			public void SetBmp(Bitmap bmp, Rectangle rect) {
				SetupPictInfo();
				mPict.Bmp=bmp;
				mPict.SrcRect=rect;
			}
			public Bitmap GetBmp(out Rectangle rect) {
				if (mPict==null) { rect=Rectangle.Empty; return null; }
				rect=mPict.SrcRect; return mPict.Bmp;
			}
		}

		//-------------------------------
		//幅いっぱいに写真が開いていく。 フィルムは、位置合わせのためのみに存在している。描画しない。
		[Serializable()]
		public class PictWp_V2Film : PictWpMulti {
			private float mAmountOfCalc=0;
			public static int HorV_Horizontal=0, HorV_Vertical=1;
			private int HorV;
			private float DivN=1;
			/// <summary>
			/// Sizes layer 0 when the first setter allocates, so it must be set before any
			/// SetSubPict or SetFilm call.
			/// </summary>
			public int SubPictNum;
			public int SubPictCenterIndex;

			public PictWp_V2Film() {
				EffectName="v2film";
			}


			//--------------------------------
			//startsum (this.sumofcalc がここに入る) からスタートして、自身が消費する分きっちり時間を使う上で、
			//累積けいさんりょうをいくつにするか計算する。スレッディングとかしなければ、start
			public override float CalcAmountOfCalc(float startsum) {
				mAmountOfCalc=1*SubPictNum; //具体的な処理量算出方法は、踊るに合わせて。。

				// Each picture weighs 1, so SubPictNum = 5 gives 5.
				return mAmountOfCalc;
			}
			public override float GetAmountOfCalc() {
				return mAmountOfCalc;
			}

			//--------------------------------
			public void SetDivN(float divN) {
				DivN=divN;
			}
			public float GetDivN() {
				return DivN;
			}

			public void SetHorV(int typeHorV) {
				HorV=typeHorV;
			}
			public int GetHorV() {
				return HorV;
			}

			public void SetSubPictNum(int num) {
				SubPictNum=num;
			}
			public void SetSubPictCenterIndex(int cindex) {
				SubPictCenterIndex=cindex;
			}

			
			//-------------------------------
			private void SetupPicts() {
				// Layer 0 holds SubPictNum pictures and layer 1 exactly one film entry.
				AllocPictLayer(2);
				AllocPict(0,SubPictNum, true);
				AllocPict(1,1, true);
			}


			//-------------------------------
			public void SetSubPictBmp(int index, Bitmap bmp, Rectangle srcrect) {
				PictInfo pict;

				if (mPicts==null) { SetupPicts(); }
				// A flat index into layer 0; there is no grid mapping here.
				pict=GetPict(0,index);
				if (pict!=null) {
					pict.Bmp=bmp;
					pict.SrcRect=srcrect;
				}
			}
			public void SetSubPictRect(int index, Rectangle destrect) {
				PictInfo pict;

				if (mPicts==null) { SetupPicts(); }
				pict=GetPict(0,index);
				if (pict!=null) {
					pict.DestRect=destrect;
				}
			}
			public PictInfo GetSubPictInfo(int index) {
				if (mPicts==null) { return null; }
				return GetPict(0,index);
			}

			/// <summary>
			/// The film is always entry 0 of layer 1.
			/// </summary>
			public void SetFilmRect(Rectangle destrect) {
				PictInfo film;

				if (mPicts==null) { SetupPicts(); }
				film=GetPict(1,0);
				if (film!=null) {
					film.DestRect=destrect;
				}
			}
			public void SetFilmBmp(Bitmap bmp, Rectangle srcrect) {
				PictInfo film;

				if (mPicts==null) { SetupPicts(); }
				film=GetPict(1,0);
				if (film!=null) {
					film.Bmp=bmp;
					film.SrcRect=srcrect;
				}
			}
			public PictInfo GetFilmPictInfo() { 
				if (mPicts==null) { return null; }
				return GetPict(1, 0);
			}
		}

		//----------------------
		[Serializable()]
		public class PictWp_FirstFill : PictWpNoPict {
			/// <summary>
			/// Stored as given with no validation.
			/// </summary>
			public int FillColorMode;
			public Color FillColor;

			public PictWp_FirstFill() {
				EffectName="firstfill";
			}

			/// <summary>
			/// Fills weigh 0.1 rather than the base class's 1.
			/// </summary>
			public override float CalcAmountOfCalc(float startsum) {
				return 0.1F;
			}
			public override float GetAmountOfCalc() {
				return 0.1F;
			}

			public void SetFillColorMode(int mode) {
				FillColorMode=mode;
			}
			public void SetFillColor(Color col) {
				FillColor=col;
			}
		}

		//-------------------------------
		[Serializable()]
		public class PictWp_LastFill : PictWpNoPict {
			public Color FillColor;

			public PictWp_LastFill() {
				EffectName="lastfill";
			}

			public override float CalcAmountOfCalc(float startsum) {
				return 0.1F;
			}
			public override float GetAmountOfCalc() {
				return 0.1F;
			}

			public void SetFillColor(Color col) {
				FillColor=col;
			}
		}

		//=============================
		//IWatchingCTMgPartsPictInfoXX から渡される。
		//各スクリーンごとのリスト
		[Serializable()]
		public class PictWpList : IDisposable {
			public ScreenInfo ScreenInfo=new ScreenInfo();

			public List<PictWpData> DataList=new List<PictWpData>();

			/// <summary>
			/// Cached total from the last CalcSumOfCalc call.
			/// </summary>
			private float mSumOfCalc;

			public void Add(PictWpData pictwp) {
				DataList.Add(pictwp);
			}

			/// <summary>
			/// Spreads Z evenly from startf toward endf without reaching endf: four items with
			/// (0,1) get step 0.25 and Z values 0, 0.25, 0.5, 0.75. An empty list is left alone.
			/// </summary>
			public void SetupZ(float startf, float endf) {
				if (DataList.Count>0) {
					float step=(endf-startf)/DataList.Count;
					for (int i=0;i<DataList.Count;i++) {
						DataList[i].Z=startf+step*i;
					}
				}
			}

			//startsum (this.sumofcalc がここに入る) からスタートして、自身が消費する分きっちり時間を使う上で、
			//累積けいさんりょうをいくつにするか計算する。スレッディングとかしなければ、start
			public float CalcSumOfCalc(float startsum) {
				// Each effect receives startsum plus the weights before it. With startsum 10, a
				// FirstFill (0.1) and then a 3 by 2 ViewTile (0.6), the tile receives 10.1, and
				// the method returns 0.7, not 10.7.
				float psum=0;
				for (int i=0; i<DataList.Count; i++) {
					psum+=DataList[i].CalcAmountOfCalc(startsum+psum);
				}
				mSumOfCalc=psum;
				return psum;
			}
			public float GetSumOfCalc() {
				return mSumOfCalc;
			}

			/// <summary>
			/// Drops references without disposing any bitmap. Afterwards DataList is null, so this
			/// list cannot take Add calls again.
			/// </summary>
			public virtual void Clear() {
				this.ScreenInfo=null;
				if (DataList!=null) {
					for (int i=0; i<DataList.Count; i++) { DataList[i]=null; }
					DataList=null;
				}
			}

			/// <summary>
			/// Disposes each effect, which disposes its bitmaps, then drops the list; the object is
			/// not reusable afterwards.
			/// </summary>
			public virtual void Dispose() {
				this.ScreenInfo=null;
				if (DataList!=null) {
					for (int i=0; i<DataList.Count; i++) {
						if (DataList[i]!=null) {
							DataList[i].Dispose();
							DataList[i]=null;
						}
					}
					DataList=null;
				}
			}
		}

		//=============================
		//IWatchingCTMgPartsPictInfoXX から渡される。
		//全スクリーン間のリスト
		[Serializable()]
		public class PictWpScreenList : IDisposable {
			public Rectangle Bounds;
			public int ScreenBoundMode;//スクリーンの実際の大きさの使用形態 0:通常           1:ワーキングエリア

			public PictWpList FirstPictWpList=new PictWpList();
			public List<PictWpList> ScreenList=new List<PictWpList>();
			public PictWpList AfterPictWpList=new PictWpList();

			private float mSumOfCalc;

			//ワーキングエリアを使用する
			public void SetDrawToWorkingArea(bool flg) {
				// Stores 1 for the working area and 0 for the full screen bounds.
				ScreenBoundMode=(flg?1:0);
			}

			public void Add(PictWpList list) {
				ScreenList.Add(list);
			}
			public void FirstAdd(PictWpData pictwp) {
				FirstPictWpList.Add(pictwp);
			}
			public void AfterAdd(PictWpData pictwp) {
				AfterPictWpList.Add(pictwp);
			}

			//全スクリーン間で通し処理量を計算
			public float SetupSumOfCalc() {
				// Running order is the leading list, each screen list, then the trailing list;
				// every effect's startsum is the total accumulated so far.
				float psum=0;

				for (int j=0; j<FirstPictWpList.DataList.Count; j++) {
					psum+=FirstPictWpList.DataList[j].CalcAmountOfCalc(psum);
				}

				// Each screen list returns only its own sum, which is added to the running total
				// passed into the next one.
				for (int i=0; i<ScreenList.Count; i++) {
					psum+=ScreenList[i].CalcSumOfCalc(psum);
				}

				for (int k=0; k<AfterPictWpList.DataList.Count; k++) {
					psum+=AfterPictWpList.DataList[k].CalcAmountOfCalc(psum);
				}
				mSumOfCalc=psum;
				return psum;
			}
			public float GetSumOfCalc() {
				return mSumOfCalc;
			}

			/// <summary>
			/// Clears the three kinds of list without disposing any bitmap, then nulls them.
			/// </summary>
			public virtual void Clear() {
				if (FirstPictWpList!=null) { FirstPictWpList.Clear(); FirstPictWpList=null; }
				if (ScreenList!=null) {
					for (int i=0; i<ScreenList.Count; i++) {
						if (ScreenList[i]!=null) { ScreenList[i].Clear(); ScreenList[i]=null; }
					}
					ScreenList=null;
				}
				if (AfterPictWpList!=null) { AfterPictWpList.Clear(); AfterPictWpList=null; }
			}

			/// <summary>
			/// Disposes every contained list, and through them every effect and bitmap.
			/// </summary>
			public virtual void Dispose() {
				if (FirstPictWpList!=null) { FirstPictWpList.Dispose(); FirstPictWpList=null; }
				if (ScreenList!=null) {
					for (int i=0; i<ScreenList.Count; i++) {
						if (ScreenList[i]!=null) { ScreenList[i].Dispose(); ScreenList[i]=null; }
					}
					ScreenList=null;
				}
				if (AfterPictWpList!=null) { AfterPictWpList.Dispose(); AfterPictWpList=null; }
			}
		}

		//================================================================================
		// PictWpScreenList 保存関連
		//================================================================================
		public static int SavePictWpScreenList(PictWpScreenList list, string fname) {
			// The concrete effect types have to be registered because DataList is typed as the
			// abstract base; an effect type missing here cannot be written to XML.
			Type[] types_for_data=new Type[] {
				typeof(PictWp_ViewCenter),typeof(PictWp_ViewFilm),typeof(PictWp_ViewTile),
				typeof(PictWp_ViewRoundFade),typeof(PictWp_V2Photo),typeof(PictWp_V2RoundFade),typeof(PictWp_V2Film),
				typeof(PictWp_FirstFill),typeof(PictWp_LastFill)
			};
			// Overwrites any existing file and writes UTF-8. Only public members reach the XML, so
			// the private weights and settings are lost.
			using (StreamWriter srm=new StreamWriter(fname,false,System.Text.Encoding.GetEncoding("UTF-8"))) {
				XmlSerializer xs=new XmlSerializer(typeof(PictWpScreenList),types_for_data);
				xs.Serialize(srm,list);
			}

			// Always returns 0; a failure surfaces as an exception instead.
			return 0;
		}

		/// <summary>
		/// Binary form of the same tree, which includes private fields but skips the NonSerialized
		/// Bmp and BoneColor.
		/// </summary>
		public static int SaveBinaryPictWpScreenList(PictWpScreenList list, string fname) {
			// FileMode.Create truncates an existing file or makes a new one.
			System.IO.FileStream srm=new System.IO.FileStream(fname,System.IO.FileMode.Create);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter xs=new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			xs.Serialize(srm,list);
			srm.Close();

			return 0;
		}
	}
}
