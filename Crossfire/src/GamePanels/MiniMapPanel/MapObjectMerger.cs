/*
 * Finds where a saved map lines up with the current map and adds its cells to the current map.
 * CompareMaps tries every offset at which the two maps can overlap and scores each one with
 * CompareMapOffset. It returns one offset only when the best score is convincing. MergeMap then
 * moves the saved cells by that offset and places them only where the current map has no cell. An
 * offset turns a saved world coordinate into a current one by adding it.
 */
using Crossfire.Managers;
using CrossfireCore.Managers.MapManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utility;

namespace Crossfire.GamePanels.MiniMapPanel {
    public static class MapObjectMerger {
		/// <summary>
		/// Tally for one trial offset. CompareMapOffset fills the counters, and the percentages are
		/// worked out from them.
		/// </summary>
		public class MapCompare {
			public int offsetX, offsetY;
			public int totalCount;
			public int bothNull;
			public int oneNull;
			public int validSaved, validCurrent;
			public int checkedCells;
			public int matchedCells;
			public int mismatched;
			public int pairmatch;
			/// <summary>
			/// The division is in float, so with no checked cells it gives NaN instead of throwing.
			/// CompareMaps only ranks results that have matched cells, which means they also have
			/// checked cells.
			/// </summary>
			public float matchedPercent => (float)matchedCells / (float)checkedCells * 100;
			public List<Tuple<int, int>> facemismatches = new List<Tuple<int, int>>();
			public float savedPercent => (float)checkedCells / (float)validSaved * 100;
			public float currentPercent => (float)checkedCells / (float) validCurrent * 100;

			public List<int> searchedFaces = new List<int>();
			public int UniqueFaces => searchedFaces.Count;

			int ValidMatchPercent = 90;
			int ValidChecked = 15;
			int ValidUniqueFaces = 5;
			/// <summary>
			/// All three thresholds must hold. For example, 18 matched of 20 checked is 90% and
			/// passes the percentage and count tests, but it still fails with only 4 distinct
			/// faces.
			/// </summary>
			public bool IsValid => matchedPercent >= ValidMatchPercent && checkedCells >= ValidChecked && UniqueFaces >= ValidUniqueFaces;
			public override string ToString() {
				return $"{offsetX} x {offsetY} ->" +
					$" IsValid:{IsValid}" +
					$" Checked:{checkedCells}" +
					$" Matched:{matchedCells} ({matchedPercent:F2}%)" +
					$" UniqueFaces:{UniqueFaces}" +
					$" UsedPairs:{pairmatch}" +
					$" CheckedInCurrent: {checkedCells}/{validCurrent} ({currentPercent:F2}%)" +
					$" CheckedInSaved: {checkedCells}/{validSaved} ({savedPercent:F2}%)";
			}
		}
		public static bool CompareMaps(MapObject currentMap, MapObject savedMap, out int offsetX, out int offsetY) {
			List<MapCompare> results = new List<MapCompare>();

			// Make sure we have some space to compare arrays
			offsetX = currentMap.MinX-savedMap.MaxX;
			offsetY = 0;

			// Search offsets
			for (int i = 0; i <savedMap.Width + currentMap.Width-1; i++) {
				// Reset on each pass so that every X offset sweeps the full Y range.
				offsetY = currentMap.MinY - savedMap.MaxY;
				for (int j = 0; j < savedMap.Height + currentMap.Height - 1; j++) {
					results.Add(CompareMapOffset(currentMap, savedMap, offsetX, offsetY));
					// Continue test
					offsetY++;
				}
				// Continue test
				offsetX++;
			}


			// Extract valid comparisons
			var validresults = results.Where(x => x.matchedCells > 0).OrderByDescending(x=>x.matchedPercent).ThenByDescending(x=>x.checkedCells).ToList();
			// Invalid
			if (validresults.Count == 0) {
				return false;
			}

			// Ambiguous if two comparisons are 100% match. Then cannot detect exact.
			if (validresults.Count>1 && validresults[0].IsValid && validresults[0].matchedPercent == 100 && validresults[1].IsValid && validresults[1].matchedPercent == 100) {
				return false;
			}

			// Select first valid comparison
			MapCompare compare = validresults.FirstOrDefault(x => x.IsValid);
			if (compare == null) {
				return false;
			}

			offsetX = compare.offsetX;
			offsetY = compare.offsetY;

			return true;
		}
		public static MapCompare CompareMapOffset(MapObject currentMap,MapObject savedMap, int offsetX, int offsetY) {
			List<Tuple<int, int>> allowedMismatches = new List<Tuple<int, int>>();
			// Each listed pair of faces is accepted as equal, in either order.
			allowedMismatches.Add(2119, 2118);
			allowedMismatches.Add(4647, 2118);
			allowedMismatches.Add(2119, 4647);

			MapCompare result = new MapCompare() { offsetX = offsetX, offsetY = offsetY };
			List<int> foundFaceIds = new List<int>();
			for (int x = 0; x < savedMap.Width; x++) {
				for (int y = 0; y < savedMap.Height; y++) {
					result.totalCount++;
					var savedCell = savedMap.GetCell(savedMap.MinX + x, savedMap.MinY + y);
					// Uses the same offset relation as MergeMap: current = saved + offset.
					var currentCell = currentMap.GetCell(savedMap.MinX + x + offsetX, savedMap.MinY + y + offsetY);

					// Both same
					if (currentCell == null && savedCell == null) {
						result.bothNull++;
						continue;
					}

					// Count individuals
					if (currentCell != null) {
						result.validCurrent++;
					}
					if (savedCell != null) {
						result.validSaved++;
					}
					// Only one valid
					if (currentCell == null || savedCell == null) {
						result.oneNull++;
						continue;
					}

					// Both are valid so check...
					result.checkedCells++;
					bool samecell = true;
					// Only the first three layers are compared.
					for (int i = 0; i < 3; i++) {
						if (currentCell.Layers[i].IsAnimation != savedCell.Layers[i].IsAnimation) {
							samecell = false;
							break;
						}
						if (currentCell.Layers[i].SmoothLevel != savedCell.Layers[i].SmoothLevel) {
							samecell = false;
							break;
						}
						foundFaceIds.Add(currentCell.Layers[i].Face);
						foundFaceIds.Add(savedCell.Layers[i].Face);
						if (currentCell.Layers[i].Face != savedCell.Layers[i].Face) {
							bool SkipMismatch = false;

							// An allowed pair adds to pairmatch and ends the layer loop with
							// samecell still true. The remaining layers of that cell are not
							// compared, and the cell counts as matched.
							foreach ((int l, int r) in allowedMismatches) {
								if ((currentCell.Layers[i].Face == l && savedCell.Layers[i].Face == r) || (currentCell.Layers[i].Face == r && savedCell.Layers[i].Face == l)) {
									result.pairmatch++;
									SkipMismatch = true;
									break;
								}
							}
							if (SkipMismatch) {
								break;
							}
							// A mismatch against an empty face (0) is not listed, but the cell
							// still fails.
							if (currentCell.Layers[i].Face != 0 && savedCell.Layers[i].Face != 0) {
								result.facemismatches.Add(Tuple.Create(currentCell.Layers[i].Face, savedCell.Layers[i].Face));
							}
							samecell = false;
							break;
						}
					}

					if (samecell) {
						result.matchedCells++;
					} else {
						result.mismatched++;
					}
				}
			}
			// Holds faces only from layers reached before the loop stopped, with zero dropped.
			// UniqueFaces counts this list.
			result.searchedFaces = foundFaceIds.OrderBy(x => x).Distinct().Where(x=>x>0).ToList();
			return result;
		}

		public static bool MergeMap(MapObject currentMap, MapObject savedMap, int offsetX, int offsetY) {
			foreach (var sourceCell in savedMap.Cells) {
				int nx = sourceCell.WorldX + offsetX;
				int ny = sourceCell.WorldY + offsetY;
				// Existing current cells are never overwritten; a saved cell only fills a gap.
				if (currentMap.GetCell(nx, ny) == null) {
					var clonedcell = sourceCell.SaveCell();
					// The coordinates are set on the cell returned by SaveCell so it lands at the
					// shifted position.
					clonedcell.WorldX = nx;
					clonedcell.WorldY = ny;
					currentMap.SetCell(clonedcell);
				}
			}
			// Returns true in every case.
			return true;
		}
	}
}
