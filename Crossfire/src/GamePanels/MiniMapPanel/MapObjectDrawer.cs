using Common.Drawing;
using Crossfire.Managers;
using CrossfireCore.Managers.AnimationManagement;
using CrossfireCore.Managers.MapManagement;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Crossfire.MapObjectUtility {
	public class MapObjectDrawer {
		#region Customization
		/// <summary>
		/// Draw Fog-Of-War cells (<see cref="MapCell.Visible"/> false), coloured by <see cref="FogOfWarColourMatrix"/>
		/// </summary>
		public bool DrawFogOfWar { get; set; } = true;

		/// <summary>
		/// Colour matrix for Fog-Of-War cells; null draws them unchanged
		/// </summary>
		public float[][] FogOfWarColourMatrix { get; set; } = null;

		/// <summary>
		/// For cells not coloured as Fog-Of-War, add visual darkness from <see cref="MapCell.Darkness"/>
		/// </summary>
		public bool DrawDarkness { get; set; } = false;

		/// <summary>
		/// When <see cref="DrawDarkness"/>, divide darkness effect.
		/// </summary>
		public float DarknessScale { get; set; } = 2.5f;

		/// <summary>
		/// Scale tiles to fit the canvas, down to <see cref="MinimumTileWidth"/> x <see cref="MinimumTileHeight"/>;
		/// otherwise tiles are the single tile size times <see cref="ScaleFactor"/>
		/// </summary>
		public bool ScaleToFit { get; set; } = false;

		public float ScaleFactor { get; set; } = 1.0f;

		public int MinimumTileWidth { get; set; } = 8;

		public int MinimumTileHeight { get; set; } = 8;

		/// <summary>
		/// Detected single tile width
		/// </summary>
		public int SingleTileWidth { get; set; } = 32;

		/// <summary>
		/// Detected single tile height
		/// </summary>
		public int SingleTileHeight { get; set; } = 32;

		/// <summary>
		/// When true, array hides map layer with this id by not drawing. 
		/// </summary>
		public bool[] HideMapLayer {
			get;
			set;
		} = new bool[MapCell.MaxLayers];

		/// <summary>
		/// Used in editor: draws tile boundaries as red lines.<br/>
		/// Red lines may appear thinner than blue lines when there is space between tiles.
		/// <br/>Due to GDI+ rounding/antialiasing when thick red lines are set to <see cref="SmoothingMode.HighSpeed"/>
		/// </summary>
		public bool DrawTileRects { get; set; } = false;

		/// <summary>
		/// Draws tile X,Y coordinates with mapobject <see cref="GUIMapPanel.MouseMapViewToolTipText"/> Format.
		/// </summary>
		public bool DrawTileXY { get; set; } = false;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public InterpolationMode GraphicsInterpolationMode { get; set; } = InterpolationMode.NearestNeighbor;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public SmoothingMode GraphicsSmoothingMode { get; set; } = SmoothingMode.HighSpeed;

		/// <summary>
		/// Replacing any property on <see cref="GUIMapPanel"/> class. Used in editor.
		/// </summary>
		public CompositingQuality GraphicsCompositingQuality { get; set; } = CompositingQuality.HighSpeed;
		#endregion

		#region Public methods
		/// <summary>
		/// The whole map in world coordinates.
		/// </summary>
		public static Rectangle GetMapRegion(MapObject map) {
			return new Rectangle(map.MinX, map.MinY, map.Width, map.Height);
		}

		/// <summary>
		/// The server's viewport in world coordinates, centred on the player.
		/// </summary>
		public static Rectangle GetMapViewportRegion(MapObject map) {
			return new Rectangle(map.PlayerX - map.ViewportWidth / 2, map.PlayerY - map.ViewportHeight / 2, map.ViewportWidth, map.ViewportHeight);
		}

		/// <summary>
		/// Tile size and the aligned area a map region takes on the canvas; false for an empty region.
		/// </summary>
		public bool GetDrawBounds(Rectangle canvas, MapObject map, Rectangle region, ContentAlignment alignment, out int TileWidth, out int TileHeight, out Rectangle rect) {
			TileWidth = TileHeight = 0;
			rect = Rectangle.Empty;
			if (map == null || region.Width <= 0 || region.Height <= 0) {
				return false;
			}
			if (ScaleToFit) {
				var cellWidth = (int)Math.Floor((float)canvas.Width / region.Width);
				var cellHeight = (int)Math.Floor((float)canvas.Height / region.Height);
				// Cells are forced square by taking the smaller fit, so a 300x200 canvas over a 30x10
				// map gives min(10,20)=10 pixel cells and a 300x100 map area.
				cellWidth = cellHeight = Math.Min(cellWidth, cellHeight);
				TileWidth = Math.Max(MinimumTileWidth, cellWidth);
				TileHeight = Math.Max(MinimumTileHeight, cellHeight);
			} else {
				TileWidth = Math.Max(1, (int)(SingleTileWidth * ScaleFactor));
				TileHeight = Math.Max(1, (int)(SingleTileHeight * ScaleFactor));
			}
			rect = new Rectangle(0, 0, region.Width * TileWidth, region.Height * TileHeight);
			// Centring leaves equal margins on the long axis; the result depends only on canvas
			// and region size, so it matches the layout used by Draw.
			rect = rect.AlignInside(canvas, alignment);
			return true;
		}

		public Rectangle GetCellRect(Rectangle canvas, MapObject map, Rectangle region, ContentAlignment alignment, int WorldX, int WorldY, int TileCountX = 1, int TileCountY = 1) {
			if (!GetDrawBounds(canvas, map, region, alignment, out int cellWidth, out int cellHeight, out Rectangle rect)) {
				return Rectangle.Empty;
			}

			// World coordinates are shifted by the region's corner, so it lands on the
			// top-left cell of the aligned area.
			return new Rectangle(
				(WorldX - region.X) * cellWidth + rect.X,
				(WorldY - region.Y) * cellHeight + rect.Y,
				cellWidth * TileCountX, cellHeight * TileCountY);
		}

		/// <summary>
		/// Get player cell rectangle based on tgus single tile.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="map"></param>
		/// <returns></returns>
		public Rectangle GetPlayerCellRect(Rectangle canvas, MapObject map, Rectangle region, ContentAlignment alignment) {
			return GetCellRect(canvas, map, region, alignment, map.PlayerX, map.PlayerY, 1, 1);
		}

		/// <summary>
		/// Get viewport cell rectangle.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="map"></param>
		/// <returns></returns>
		public Rectangle GetViewportCellRect(Rectangle canvas, MapObject map, Rectangle region, ContentAlignment alignment) {
			// Halving the viewport size centres it on the player; with an odd width of 11, the
			// integer division gives 5, so five cells sit on each side.
			return GetCellRect(canvas, map, region, alignment, map.PlayerX - map.ViewportWidth / 2, map.PlayerY - map.ViewportHeight / 2, map.ViewportWidth, map.ViewportHeight);
		}

		/// <summary>
		/// Draw a map region in surface; returns the area the region takes.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="clipBounds"></param>
		/// <param name="canvas"></param>
		/// <param name="faceManager"></param>
		/// <param name="animationManager"></param>
		/// <param name="map"></param>
		/// <param name="faceAvailable"></param>
		public Rectangle Draw(Graphics g, Rectangle clipBounds, Rectangle canvas,
			FaceManagerImage faceManager,
			AnimationDataManager animationManager,
			MapObject map,
			Rectangle region, ContentAlignment alignment,
			Action<Image> faceAvailable) {

			if (!GetDrawBounds(canvas, map, region, alignment, out int cellWidth, out int cellHeight, out Rectangle rect)) {
				return Rectangle.Empty;
			}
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
				for (var l = 0; l < MapCell.MaxLayers; l++) {
					if (HideMapLayer[l]) {
						continue;
					}
					// Cells are visited from the bottom-right, so a multi-tile face anchored at a
					// cell extends up and left over cells already drawn on this layer.
					int mapY = region.Bottom - 1;  // MAX Value
					int drawY = region.Height - 1;
					while (mapY >= region.Top) {
						int mapX = region.Right - 1;
						int drawX = region.Width - 1;
						while (mapX >= region.Left) {
							var mc = map.GetCell(mapX, mapY);
							if (mc != null && (mc.Visible || DrawFogOfWar)) {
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
											if (FogOfWarColourMatrix != null && !mc.Visible) {
												iattr.SetColorMatrix(new ColorMatrix(FogOfWarColourMatrix), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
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
					int mapY = region.Bottom - 1;  // MAX Value
					int drawY = region.Height - 1;
					while (mapY >= region.Top) {
						int mapX = region.Right - 1;
						int drawX = region.Width - 1;
						while (mapX >= region.Left) {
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
							int mapY = region.Bottom - 1;  // MAX Value
							int drawY = region.Height - 1;
							while (mapY >= region.Top) {
								int mapX = region.Right - 1;
								int drawX = region.Width - 1;
								while (mapX >= region.Left) {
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
			return rect;
		}

		#endregion
	}
}
