using System;

namespace Common.Drawing
{
    /// <summary>
    /// Colour matrices for ImageAttributes.SetColorMatrix.
    /// </summary>
    public static class ColorMatrixHelper
    {
        /// <summary>
        /// Turns colours into grey by their luminance, keeping alpha.
        /// </summary>
        public static float[][] GrayscaleMatrix => new float[][]
        {
            new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
            new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
            new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 },
        };

        /// <summary>
        /// Turns colours into sepia tones, keeping alpha.
        /// </summary>
        public static float[][] SepiaMatrix => new float[][]
        {
            new float[] { 0.393f, 0.349f, 0.272f, 0, 0 },
            new float[] { 0.769f, 0.686f, 0.534f, 0, 0 },
            new float[] { 0.189f, 0.168f, 0.131f, 0, 0 },
            new float[] { 0, 0, 0, 1, 0 },
            new float[] { 0, 0, 0, 0, 1 },
        };

        /// <summary>
        /// Adds brightness (0 to 1) to the red, green and blue channels; a negative value (to -1)
        /// scales them towards black instead, as libgdiplus wraps a result below 0 round to bright.
        /// </summary>
        public static float[][] CreateBrightnessMatrix(float brightness)
        {
            float scale = 1 + Math.Min(brightness, 0);
            float add = Math.Max(brightness, 0);
            return new float[][]
            {
                new float[] { scale, 0, 0, 0, 0 },
                new float[] { 0, scale, 0, 0, 0 },
                new float[] { 0, 0, scale, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { add, add, add, 0, 1 },
            };
        }
    }
}
