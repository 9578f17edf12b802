using Common.Drawing;
using Crossfire.Managers;
using CrossfireCore.Managers.MapManagement;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Crossfire.GamePanels.MiniMapPanel {
	public static class MapObjectDrawer {
		#region Customization
		/// <summary>
		/// Add Fog-Of-War dimming
		/// </summary>
		public static bool DimFogOfWar { get; set; } = false;

		/// <summary>
		/// When not <see cref="DimFogOfWar"/>, add visual darkness from <see cref="MapCell.Darkness"/>
		/// </summary>
		public static bool DrawDarkness { get; set; } = false;

		/// <summary>
		/// When <see cref="DrawDarkness"/>, divide darkness effect.
		/// </summary>
		public static float DarknessScale { get; set; } = 2.5f;

		/// <summary>
		/// Detected single tile width
		/// </summary>
		public static int SingleTileWidth { get; set; } = 32;

		/// <summary>
		/// Detected single tile height
		/// </summary>
		public static int SingleTileHeight { get; set; } = 32;

		/// <summary>
		/// When true, array hides map layer with this id by not drawing. 
		/// </summary>
		public static bool[] HideMapLayer {
			get;
			set;
		} = new bool[10];

		/// <summary>
		/// Used in editor: draws tile boundaries as red lines.<br/>
		/// Red lines may appear thinner than blue lines when there is space between tiles.
		/// <br/>Due to GDI+ rounding/antialiasing when thick red lines are set to <see cref="SmoothingMode.HighSpeed"/>
		/// </summary>
		public static bool DrawTileRects { get; set; } = false;

		/// <summary>
		/// Draws tile X,Y coordinates with mapobject <see cref="GUIMapPanel.MouseMapViewToolTipText"/> Format.
		/// </summary>
		public static bool DrawTileXY { get; set; } = false;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public static InterpolationMode GraphicsInterpolationMode { get; set; } = InterpolationMode.NearestNeighbor;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public static SmoothingMode GraphicsSmoothingMode { get; set; } = SmoothingMode.HighSpeed;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public static CompositingQuality GraphicsCompositingQuality { get; set; } = CompositingQuality.HighSpeed;
		#endregion

		#region Public methods
		public static Rectangle GetCellRect(Rectangle canvas, MapObject map, int WorldX, int WorldY, int TileCountX = 1, int TileCountY = 1) {
			var cellWidth = (int)Math.Floor((float)canvas.Width / map.Width);
			var cellHeight = (int)Math.Floor((float)canvas.Height / map.Height);
			// Cells are forced square by taking the smaller fit, so a 300x200 canvas over a 30x10
			// map gives min(10,20)=10 pixel cells and a 300x100 map area.
			cellWidth = cellHeight = Math.Min(cellWidth, cellHeight);
			var rect = new Rectangle(0, 0, map.Width * cellWidth, map.Height * cellHeight);
			// Centring leaves equal margins on the long axis; the result depends only on canvas
			// and map size, so it matches the layout used by Draw.
			rect = rect.AlignInside(canvas, ContentAlignment.MiddleCenter);

			// World coordinates are shifted by MinX/MinY, so the map's minimum corner lands on the
			// top-left cell of the aligned area.
			return new Rectangle(
				(WorldX - map.MinX) * cellWidth + rect.X,
				(WorldY - map.MinY) * cellHeight + rect.Y,
				cellWidth * TileCountX, cellHeight * TileCountY);
		}

		/// <summary>
		/// Get player cell rectangle based on tgus single tile.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="map"></param>
		/// <returns></returns>
		public static Rectangle GetPlayerCellRect(Rectangle canvas, MapObject map) {
			return GetCellRect(canvas, map, map.PlayerX, map.PlayerY, 1, 1);
		}

		/// <summary>
		/// Get viewport cell rectangle.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="map"></param>
		/// <returns></returns>
		public static Rectangle GetViewportCellRect(Rectangle canvas, MapObject map) {
			// Halving the viewport size centres it on the player; with an odd width of 11, the
			// integer division gives 5, so five cells sit on each side.
			return GetCellRect(canvas, map, map.PlayerX - map.ViewportWidth / 2, map.PlayerY - map.ViewportHeight / 2, map.ViewportWidth, map.ViewportHeight);
		}

		/// <summary>
		/// Draw complete map in surface.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="clipBounds"></param>
		/// <param name="canvas"></param>
		/// <param name="faceManager"></param>
		/// <param name="animationManager"></param>
		/// <param name="map"></param>
		/// <param name="faceAvailable"></param>
		public static void Draw(Graphics g, Rectangle clipBounds, Rectangle canvas,
			FaceManager faceManager,
			AnimationDataManager animationManager,
			MapObject map,
			Action<Image> faceAvailable) {

			if (map == null) {
				return;
			}
			var cellWidth = (int)Math.Floor((float)canvas.Width / map.Width);
			var cellHeight = (int)Math.Floor((float)canvas.Height / map.Height);
			cellWidth = cellHeight = Math.Min(cellWidth, cellHeight);
			var rect = new Rectangle(0, 0, map.Width * cellWidth, map.Height * cellHeight);
			rect = rect.AlignInside(canvas, ContentAlignment.MiddleCenter);
			// Clipping is limited to the map area, so the black fill and every intersection test
			// below ignore the margins.
			clipBounds.Intersect(rect);

			g.FillRectangle(Brushes.Black, clipBounds);
			// The outline is one pixel wider and taller than the map area so it sits outside the
			// cells, not over the last row and column.
			g.DrawRectangle(Pens.SlateGray, rect.X, rect.Y, rect.Width + 1, rect.Height + 1);

			g.SetClip(rect, CombineMode.Replace);

			using (var iattr = new ImageAttributes()) {
				// Flip tiling makes GDI+ mirror edge pixels when sampling past a scaled image's
				// border, instead of blending in transparent edges.
				iattr.SetWrapMode(WrapMode.TileFlipXY);
				// Half pixel offset keeps NearestNeighbor scaling from shifting the image by half
				// a source pixel.
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.InterpolationMode = GraphicsInterpolationMode;
				g.SmoothingMode = GraphicsSmoothingMode;
				g.CompositingQuality = GraphicsCompositingQuality;

				// Layers draw from lowest index to highest, so higher layers paint over lower
				// ones. HideMapLayer must hold at least 10 entries.
				for (var l = 0; l < 10; l++) {
					if (HideMapLayer[l]) {
						continue;
					}
					// Cells are visited from the bottom-right, so a multi-tile face anchored at a
					// cell extends up and left over cells already drawn on this layer.
					int mapY = map.MaxY;  // MAX Value
					int drawY = map.Height - 1;
					while (mapY >= map.MinY) {
						int mapX = map.MaxX;
						int drawX = map.Width - 1;
						while (mapX >= map.MinX) {
							var mc = map.GetCell(mapX, mapY);
							if (mc != null) {
								var layer = mc.Layers[l];
								// Check id to determine seamless/multi-tile/animation
								int id;
								if (layer.IsAnimation) {
									ushort animationId = (ushort)layer.Face;
									// Only frame 0 of an animation is drawn, so animated cells
									// appear static on the minimap.
									id = animationManager.GetAnimationFrame(animationId, 0);
								} else {
									id = layer.Face;
								}
								if (id > 0) {
									// A null face is skipped on this pass; the faceAvailable
									// callback receives the image once it has loaded.
									var face = faceManager.GetFace(id, faceAvailable, true);
									if (face != null) {
										// A face bigger than one tile spans that many cells. A
										// 64x32 face with 32-pixel tiles gives unitX=2, and
										// smaller faces still take one cell.
										var unitX = Math.Max(1, face.Width / SingleTileWidth);
										var unitY = Math.Max(1, face.Height / SingleTileHeight);

										// The anchor cell is the face's bottom-right, so the
										// rectangle starts unitX-1 cells to the left and unitY-1
										// cells above.
										Rectangle faceRect = new Rectangle((drawX + 1 - unitX) * cellWidth + rect.X, (drawY + 1 - unitY) * cellHeight + rect.Y, cellWidth * unitX, cellHeight * unitY);
										if (clipBounds.IntersectsWith(faceRect)) {
											// One ImageAttributes object serves every draw, so
											// each branch must set or clear the colour matrix.
											// Otherwise the previous cell's effect would carry
											// over.
											if (DimFogOfWar && !mc.Visible) {
												iattr.SetColorMatrix(new ColorMatrix(Common.Drawing.ColorMatrixHelper.GrayscaleMatrix), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
											} else if (DrawDarkness && mc.Darkness > 0) {
												// The factor is negative, so it darkens. With
												// Darkness 55 and scale 2.5: -(200/255)/2.5 ≈ -0.31.
												float alphaFactor = -((255f - mc.Darkness) / 255f);
												alphaFactor = alphaFactor / DarknessScale;
												iattr.SetColorMatrix(new ColorMatrix(Common.Drawing.ColorMatrixHelper.CreateBrightnessMatrix(alphaFactor)), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
											} else {
												iattr.ClearColorMatrix(ColorAdjustType.Bitmap);
											}
											g.DrawImage(face, faceRect, 0, 0, face.Width, face.Height, GraphicsUnit.Pixel, iattr);
										}
									}
								}
							}
							mapX--;
							drawX--;
						}
						mapY--;
						drawY--;
					}
				}


				if (DrawTileRects) {
					int mapY = map.MaxY;  // MAX Value
					int drawY = map.Height - 1;
					while (mapY >= map.MinY) {
						int mapX = map.MaxX;
						int drawX = map.Width - 1;
						while (mapX >= map.MinX) {
							// The outline rectangles follow the plain cell grid and ignore
							// multi-tile face sizes.
							var mRect = new Rectangle(drawX * cellWidth + rect.X, drawY * cellHeight + rect.Y, cellWidth, cellHeight);
							if (clipBounds.IntersectsWith(mRect)) {
								g.DrawRectangle(Pens.DarkRed, mRect);
							}
							mapX--;
							drawX--;
						}
						mapY--;
						drawY--;
					}
				}


				if (DrawTileXY) {
					using (StringFormat format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }) {
						// The font size is a quarter of the cell height, with cells of at least 4
						// pixels, so a 32-pixel cell gives 8-point text. The integer division
						// drops any fraction.
						using (Font f = new Font("Arial", Math.Max(4, cellHeight) / 4)) {
							int mapY = map.MaxY;  // MAX Value
							int drawY = map.Height - 1;
							while (mapY >= map.MinY) {
								int mapX = map.MaxX;
								int drawX = map.Width - 1;
								while (mapX >= map.MinX) {
									var mRect = new Rectangle(drawX * cellWidth + rect.X, drawY * cellHeight + rect.Y, cellWidth, cellHeight);
									if (clipBounds.IntersectsWith(mRect)) {
										g.DrawString(string.Format("{0} {1}", mapX, mapY), f, Brushes.DarkRed, mRect, format);
									}
									mapX--;
									drawX--;
								}
								mapY--;
								drawY--;
							}
						}
					}
				}

			}
		}

		#endregion
	}
}
