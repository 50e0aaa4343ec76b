using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace RenderingPresentation
{
    /// <summary>
    /// Class that identify pixels belonging to the same defect, and extract informations about the defects.
    /// </summary>
    public static class DefectAnalysis
    {
        /// <summary>
        /// Works on a copy and only accepts 32 bpp ARGB. The copy has its background made
        /// transparent and its small blobs erased; blobs are read from the green channel.
        /// </summary>
        public static Bitmap BitmapDefectsAndItsCharacteristics(Bitmap bitmap, MassCenterEnum defectAlgorithm, int defectSizeThreshold, out ushort[,] defectsMesh, out PointF[] coordinates, out Rectangle[] sizes)
        {
            // Clone the bitmap
            Bitmap clone = new Bitmap(bitmap);
            // The byte math below expects 4 bytes per pixel in B, G, R, A order.
            if (clone.PixelFormat != PixelFormat.Format32bppArgb)
            {
                throw new Exception();
            }

            // Lock the bitmap in memory.
            BitmapData bitmapData = clone.LockBits(new Rectangle(0, 0, clone.Width, clone.Height), ImageLockMode.ReadWrite, clone.PixelFormat);

            // Get the address of the first pixel.
            IntPtr ptr = bitmapData.Scan0;

            // Declare an array to hold the bytes of the bitmap.
            int bytes = Math.Abs(bitmapData.Stride) * bitmapData.Height;
            // Stride may include padding at the end of each row, so the buffer size is stride
            // times height, not width times 4.
            byte[] rgbValues = new byte[bytes];

            // Copy RGB values in the array.
            Marshal.Copy(ptr, rgbValues, 0, bytes);

            // The defect map is indexed [row, column] and holds the green value of each blob
            // pixel, with 0 for background.
            byte[,] defects = new byte[bitmap.Height, bitmap.Width];

            // Make the bitmap transparent
            DefectAnalysis.TransparentBmp(rgbValues, Math.Abs(bitmapData.Stride), defects);

            // FindMassCenter
            DefectAnalysis.FindMassCenter(rgbValues, Math.Abs(bitmapData.Stride), defectAlgorithm, defectSizeThreshold, defects, out defectsMesh, out coordinates, out sizes);

            // Copy RGB values back to the bitmap (to see the blobs).
            System.Runtime.InteropServices.Marshal.Copy(rgbValues, 0, ptr, bytes);

            // Unlock the original bitmap.
            clone.UnlockBits(bitmapData);

            // Return the bitmap.
            return clone;
        }

        /// <summary>
        /// The order matters: blocks are built, then grouped, which empties the row lists, then
        /// small groups are erased, then what remains is numbered.
        /// </summary>
        private static void FindMassCenter(byte[] rgbValues, int stride, MassCenterEnum massCenterAlg, int defectSizeThreshold, byte[,] defects, out ushort[,] defectsMesh, out PointF[] coordinates, out Rectangle[] sizes)
        {
            // Get all blocks in the bitmap.
            List<BlockWithInfo>[] blocksWithInfo = GetBlocksWithInfo(defects, massCenterAlg);

            // Put block into groups. The group contains all block that belong to the same defect.
            List<List<BlockWithInfo>> block_groups = GroupBlocks(blocksWithInfo);

            // Clean defects too small.
            CleanBlockGroups(rgbValues, stride, defectSizeThreshold, block_groups);

            // Compute defects.
            ComputeDefects(massCenterAlg, block_groups, defects.GetLength(1), defects.GetLength(0), out defectsMesh, out coordinates, out sizes);
        }

        /// <summary>
        /// Get blocks from the defects map. 
        /// A block is defined from a position first defect pixel to the last one in the same row. Next block can be on a different or same row, but will not
        /// intersect this block.
        /// A block information is computed using the mass center options.
        /// </summary>
        /// <param name="defects">Defects map (row, column).</param>
        /// <param name="massCenterAlg">Selected algorithm.</param>
        /// <returns>List of blocks information per row.</returns>
        private static List<BlockWithInfo>[] GetBlocksWithInfo(byte[,] defects, MassCenterEnum massCenterAlg)
        {
            // Create a list of blocks per row
            List<BlockWithInfo>[] rowBlocks = new List<BlockWithInfo>[defects.GetLength(0)];

            // For each row.
            for (int y = 0; y < defects.GetLength(0); y++)
            {
                rowBlocks[y] = new List<BlockWithInfo>();

                // For each pixel on the row.
                for (int x = 0; x < defects.GetLength(1); x++)
                {
                    // A block is a run of non-zero pixels on one row; col_end is inclusive.
                    if (defects[y, x] != 0)
                    {
                        // Look for the end of defect.
                        int xx;
                        for (xx = x; xx < defects.GetLength(1); xx++)
                        {
                            if (defects[y, xx] == 0)
                            {
                                rowBlocks[y].Add(new BlockWithInfo(massCenterAlg, y, x, xx - 1, defects));
                                // The loop then adds one, so the zero pixel that ends the run is
                                // skipped and never read again.
                                x = xx; // Avoids to check pixels where there's no defect.
                                break;
                            }
                        }

                        // If the end if defect has not been found, we need to create the last block.
                        if (xx == defects.GetLength(1))
                        {
                            rowBlocks[y].Add(new BlockWithInfo(massCenterAlg, y, x, xx - 1, defects));
                            x = xx; // Avoids to check pixels where there's no defect.
                        }
                    }
                }
            }

            return rowBlocks;
        }

        /// <summary>
        /// Put all adjacent block in groups.
        /// </summary>
        /// <param name="row_blocks">Block per row.</param>
        /// <returns>Groups of blocks.</returns>
        private static List<List<BlockWithInfo>> GroupBlocks(List<BlockWithInfo>[] row_blocks)
        {
            List<List<BlockWithInfo>> block_groups = new List<List<BlockWithInfo>>();
            while (true)
            {
                // Each call takes blocks out of row_blocks, so the loop ends once every block is
                // in a group.
                List<BlockWithInfo> next_group = FindCompleteGroup(row_blocks);
                if (next_group.Count == 0)
                {
                    break;
                }
                block_groups.Add(next_group);
            }

            return block_groups;
        }

        /// <summary>
        /// Find adjacent block that belong to the same group of blocks. Adjacent = 4-connected.
        /// </summary>
        /// <param name="row_blocks">list of block per row.</param>
        /// <returns>List of blocks belonging to the same group.</returns>
        private static List<BlockWithInfo> FindCompleteGroup(List<BlockWithInfo>[] row_blocks)
        {
            // Create list
            List<BlockWithInfo> closed_list = new List<BlockWithInfo>();

            // Get starting point : first block in the image.
            for (int i = 0; i < row_blocks.Length; i++)
            {
                // The first block left, scanning top to bottom, seeds the group; if none is left
                // the result is empty and grouping stops.
                if (row_blocks[i].Count != 0)
                {
                    // Get start point
                    BlockWithInfo start_point = row_blocks[i][0];

                    // Remove it from the list it belongs to.
                    row_blocks[i].Remove(start_point);

                    // Add it to the closed list.
                    closed_list.Add(start_point);

                    break;
                }
            }

            // Init open list
            List<BlockWithInfo> open_list = new List<BlockWithInfo>();

            // While closed list is not empty.
            while (closed_list.Count > 0)
            {
                //Get element in closed list.
                BlockWithInfo current_element = closed_list[0];

                // Remove current element.
                closed_list.Remove(current_element);

                // Get the adjacent next blocks
                List<BlockWithInfo> neighbours = FindNeighbours(row_blocks, current_element);

                // Add block to closed list.
                foreach (BlockWithInfo block_with_info in neighbours)
                {
                    // A neighbour is taken out of its row when it is found, so it is added only
                    // once and the search always ends.
                    closed_list.Add(block_with_info);
                }

                // Add to the open list.
                open_list.Add(current_element);
            }

            // Return open list.
            return open_list;
        }

        /// <summary>
        /// Find neighbours of a block.
        /// </summary>
        /// <param name="row_blocks">Internal list.</param>
        /// <param name="current_block">Current block in this list.</param>
        /// <returns>List of adjacent blocks.</returns>
        private static List<BlockWithInfo> FindNeighbours(List<BlockWithInfo>[] row_blocks, BlockWithInfo current_block)
        {
            // Init list.
            List<BlockWithInfo> neighbours = new List<BlockWithInfo>();

            // Get row.
            int row_it = current_block.row;

            // If the row is not the first one in the image, we add row above neighbours.
            if (row_it != 0)
            {
                // Only rows directly above and below are searched. Blocks on the same row cannot
                // touch, since runs are split by at least one zero pixel.
                foreach (BlockWithInfo neighbours_i in FindNeighboursRow(row_blocks[row_it - 1], current_block))
                {
                    neighbours.Add(neighbours_i);
                }
            }

            // If the row is not the last one in the image, we add row below neighbours.
            if (row_it != row_blocks.Length - 1)
            {
                foreach (BlockWithInfo neighbours_i in FindNeighboursRow(row_blocks[row_it + 1], current_block))
                {
                    neighbours.Add(neighbours_i);
                }
            }

            // Return list
            return neighbours;
        }

        /// <summary>
        /// Get neighbours on the same row.
        /// </summary>
        /// <param name="list">List of block of all defects.</param>
        /// <param name="current_block">Current block processed.</param>
        /// <returns>List of neighbours.</returns>
        private static List<BlockWithInfo> FindNeighboursRow(List<BlockWithInfo> list, BlockWithInfo current_block)
        {
            // If list is empty, we can directly quit the function.
            if (list.Count == 0)
            {
                return new List<BlockWithInfo>();
            }

            // Else init list.
            List<BlockWithInfo> output = new List<BlockWithInfo>();

            // For all block in the list belonging to the same row.
            foreach (BlockWithInfo block_1 in list)
            {
                // If two blocks are adjacent, add one to the list.
                if (AreBlocksAdjacent(current_block, block_1))
                {
                    output.Add(block_1);
                }
            }

            // Remove all element in the returned list.
            foreach (BlockWithInfo block_1 in output)
            {
                // Removal happens after the loop because a list cannot change while it is
                // enumerated.
                list.Remove(block_1);
            }

            // Return list.
            return output;
        }

        /// <summary>
        /// Return true if 2 block are adjacent.
        /// </summary>
        /// <param name="block1">Block 1.</param>
        /// <param name="block2">Block 2.</param>
        /// <returns>True if adjacent.</returns>
        private static bool AreBlocksAdjacent(BlockWithInfo block1, BlockWithInfo block2)
        {
            // Two column ranges overlap.
            return Math.Max(block1.col_start, block2.col_start) <= Math.Min(block1.col_end, block2.col_end);
        }

        private static void CleanBlockGroups(byte[] rgbValues, int stride, int defectSizeThreshold, List<List<BlockWithInfo>> block_groups)
        {
            // Blob size is in pixel count, to be recalibrated in um or nm 
            for (int list_it = block_groups.Count - 1; list_it >= 0; list_it--)
            {
                List<BlockWithInfo> group = block_groups[list_it];
                // if the blob length is smaller than the threshold then clean it.
                if (GetSize(group) <= defectSizeThreshold)
                {
                    CleanBitmap(rgbValues, stride, group);
                    block_groups.Remove(group);
                }
            }
        }

        private static int GetSize(List<BlockWithInfo> blockGroup)
        {
            int size = 0;
            for (int i = 0; i < blockGroup.Count; ++i)
            {
                size += blockGroup[i].count;
            }

            return size;
        }

        /// <summary>
        /// Change pixel to transparent white.
        /// </summary>
        /// <param name="rgbValues">Transparent bmp.</param>
        /// <param name="stride">Stride</param>
        /// <param name="list">List of blocks.</param>
        private static void CleanBitmap(byte[] rgbValues, int stride, List<BlockWithInfo> list)
        {
            foreach (BlockWithInfo block in list)
            {
                int row = block.row;
                int index = block.col_start;
                int end = block.col_end;
                for (int defect_idx = index; defect_idx <= end; defect_idx++)
                {
                    // A removed pixel becomes white with zero alpha, the same as the background.
                    rgbValues[row * stride + defect_idx * 4] = 255;
                    rgbValues[row * stride + defect_idx * 4 + 1] = 255;
                    rgbValues[row * stride + defect_idx * 4 + 2] = 255;
                    rgbValues[row * stride + defect_idx * 4 + 3] = 0;
                }
            }
        }

        /// <summary>
        /// Pop out blob pixels from the background.
        /// </summary>
        /// <param name="rgbValues">Source bitmap.</param>
        /// <param name="stride">Stride of the picture (size of one line in bytes).</param>
        /// <param name="defects">Defects map (row, column) filled by this method.</param>
        private static void TransparentBmp(byte[] rgbValues, int stride, byte[,] defects)
        {
            // A pixel is background only when R, G and B are all non-zero; any zero channel marks
            // a blob pixel.
            for (int x = 0; x < defects.GetLength(1); ++x)
            {
                for (int y = 0; y < defects.GetLength(0); ++y)
                {
                    // Get pixel.
                    byte r = rgbValues[y * stride + x * 4 + 2];
                    byte g = rgbValues[y * stride + x * 4 + 1];
                    byte b = rgbValues[y * stride + x * 4];

                    // Put transparent if it is the background. Else it should be a blob.
                    if (r != 0 && g != 0 && b != 0)
                    {
                        rgbValues[y * stride + x * 4 + 3] = 0;
                        defects[y, x] = 0;
                    }
                    else
                    {
                        // Blob pixels are painted black, alpha is left as is; the map keeps the
                        // green value, which is 0 when green was the zero channel, so such a pixel
                        // ends up outside every blob.
                        rgbValues[y * stride + x * 4] = 0;
                        rgbValues[y * stride + x * 4 + 1] = 0;
                        rgbValues[y * stride + x * 4 + 2] = 0;
                        defects[y, x] = g;
                    }
                }
            }
        }

        private static void ComputeDefects(MassCenterEnum massCenterAlg, List<List<BlockWithInfo>> block_groups, int width, int height, out ushort[,] defectsMesh, out PointF[] coordinates, out Rectangle[] sizes)
        {
            // Create mesh
            defectsMesh = new ushort[width, height];

            // Create mass center list
            coordinates = new PointF[block_groups.Count];

            // Create size list
            sizes = new Rectangle[block_groups.Count];

            // For each defects.
            for (int index = 0; index < block_groups.Count; ++index)
            {
                // Get defect.
                List<BlockWithInfo> group = block_groups[index];

                // Compute center.
                coordinates[index] = ComputBlockCenter(massCenterAlg, group);

                // Compute size.
                sizes[index] = ComputeBlockSize(group);

                // Fill mesh.
                FillDefectsMesh(defectsMesh, group, (ushort)(index + 1));
            }
        }

        private static PointF ComputBlockCenter(MassCenterEnum massCenterAlg, List<BlockWithInfo> group)
        {
            switch (massCenterAlg)
            {
                // Geom and Weight differ only in each block's weight and x; the center is the
                // weight-averaged block center. A total weight of zero gives NaN.
                case MassCenterEnum.Geom:
                case MassCenterEnum.Weight:
                    {
                        float cent_x = 0;
                        float cent_y = 0;
                        float sum_intensity = 0;

                        foreach (BlockWithInfo block in group)
                        {
                            sum_intensity += block.weight;
                            cent_x += block.x * block.weight;
                            cent_y += block.y * block.weight;
                        }

                        return new PointF(cent_x / sum_intensity, cent_y / sum_intensity);
                    }
                case MassCenterEnum.Max:
                    {
                        List<Point> peak_xy = new List<Point>();
                        int peak = 0;
                        foreach (BlockWithInfo block in group)
                        {
                            // Peaks equal to the current maximum add their positions; a higher
                            // peak replaces the list. Ties across blocks are averaged.
                            if (block.peak == peak)
                            {
                                peak_xy.AddRange(block.peak_xy);
                            }

                            if (block.peak > peak)
                            {
                                peak_xy.Clear();
                                peak_xy = peak_xy.Concat(block.peak_xy).ToList();
                                peak = block.peak;
                            }
                        }

                        return FindPeakCenter(peak_xy);
                    }
                default:
                    {
                        return new PointF();
                    }
            }
        }

        private static PointF FindPeakCenter(List<Point> peak_xy)
        {
            // A single peak is returned as it is; for several, the center is their average
            // position.
            if (peak_xy.Count == 1)
            {
                return new PointF((float)peak_xy[0].X, (float)peak_xy[0].Y);
            }

            float mediumX = 0;
            float mediumY = 0;

            foreach (Point point in peak_xy)
            {
                mediumX += (float)point.X;
                mediumY += (float)point.Y;
            }

            return new PointF(mediumX / peak_xy.Count, mediumY / peak_xy.Count);
        }

        /// <summary>
        /// Code form original algorithm.
        /// Volume will be in pixel count, must be recalibrated in um or nm 
        /// Proceedure for area that is not perfectly rectangular will simply take the interior of the box it fits in
        /// For garbage in the image (partially imaged or maxed out sensor area, the surrounding or in-between (partial) squares will add the pixel area of the garbage, 
        /// correct the image where possible
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        private static Rectangle ComputeBlockSize(List<BlockWithInfo> group)
        {
            // The start values come from the first block, so the group must not be empty; groups
            // from FindCompleteGroup always hold at least one block.
            int x_start = group[0].col_start;
            int x_end = group[0].col_end;
            int y_start = group[0].row;
            int y_end = group[0].row;
            foreach (BlockWithInfo b in group)
            {
                x_start = Math.Min(x_start, b.col_start);
                x_end = Math.Max(x_end, b.col_end);
                y_start = Math.Min(y_start, b.row);
                y_end = Math.Max(y_end, b.row);
            }

            // Width and height include both ends: one pixel gives 1 by 1.
            return new Rectangle(x_start, y_start, x_end - x_start + 1, y_end - y_start + 1);
        }

        private static void FillDefectsMesh(ushort[,] defectsMesh, List<BlockWithInfo> group, ushort ind)
        {
            foreach (BlockWithInfo block in group)
            {
                for (int x = block.col_start; x <= block.col_end; x++)
                {
                    defectsMesh[x, block.row] = ind;
                }
            }
        }

        private class BlockWithInfo
        {
            // common fields
            public float x;   // col index
            public float y;   // row index
            public float weight;
            public int peak;
            public List<Point> peak_xy;
            public int row { get; set; }
            public int col_start { get; set; }
            public int col_end { get; set; }
            public int count { get { return col_end - col_start + 1; } }

            // Constructor.
            public BlockWithInfo(MassCenterEnum massCenterAlg, int y, int x_start, int x_end, byte[,] defects)
            {
                row = y;
                col_start = x_start;
                col_end = x_end;

                switch (massCenterAlg)
                {
                    case MassCenterEnum.Geom:
                        {
                            // Geom gives each pixel a weight of 1, so the weight is the run length
                            // and x is the run's midpoint.
                            this.weight = (x_end - x_start) + 1;
                            this.x = ((x_start + x_end) / 2f); 
                            this.y = y;
                            break;
                        }
                    case MassCenterEnum.Weight:
                        {
                            float x = 0;
                            float w = 0;

                            for (int column = x_start; column <= x_end; column++)
                            {
                                // Weight uses the green value stored in the map as each pixel's
                                // weight.
                                float weight = defects[y, column];
                                w += weight;
                                x += (column * weight);
                            }
                            this.weight = w;
                            this.x = (float)x / w;
                            this.y = y;
                            break;
                        }
                    case MassCenterEnum.Max:
                        {
                            int peak = 0;
                            List<Point> peak_xy = new List<Point>();

                            for (int column = x_start; column <= x_end; column++)
                            {
                                int value = defects[y, column];
                                if (value == peak)
                                {
                                    peak_xy.Add(new Point(column, y));
                                }

                                // Peaks start at 0 and map values are never 0 inside a run, so the
                                // first pixel always sets the peak.
                                if (value > peak)
                                {
                                    peak_xy.Clear();
                                    peak_xy.Add(new Point(column, y));
                                    peak = value;
                                }
                            }

                            this.peak =peak;
                            this.peak_xy = peak_xy;
                            break;
                        }
                    default:
                        {
                            throw new Exception();
                        }
                }
            }
        } // End of BlockWithInfo
    }
}
