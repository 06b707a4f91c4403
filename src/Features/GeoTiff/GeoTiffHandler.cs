/*
 * Loads a TIFF raster with LibTiff into one byte buffer and answers point queries by turning
 * geographic coordinates into pixel indices through the GeoTIFF pixel scale and tie point tags.
 * TryParseTiff must run before any query: it reads the image size and sample layout, then the
 * scale and tie point, then every scanline, and keeps all of it in instance fields that
 * GetValueForCoordinatesXY reads later. A query maps (geoX, geoY) to a column and row, checks
 * bounds, computes a byte offset from the scanline size and bytes per pixel, and decodes one
 * single-sample value as a double. Out-of-range points, a missing transform, unsupported layouts
 * and multi-sample pixels all yield NaN.
 */
namespace PeldeVex.Features.GeoTiff
{
    using System;
    using System.Linq;
    using System.Text;
    using BitMiracle.LibTiff.Classic;
    using CDLAB.Core.Logs;

    /// <summary>
    /// The geo tiff handler.
    /// </summary>
    internal class GeoTiffHandler
    {
        #region private fields

        /// <summary>
        /// The scanline size.
        /// </summary>
        private int scanlineSize;

        /// <summary>
        /// The buffer.
        /// </summary>
        private byte[] buffer;

        /// <summary>
        /// The logger.
        /// </summary>
        private ILogger logger;

        /// <summary>
        /// The pixel scale x.
        /// </summary>
        private double pixelScaleX;

        /// <summary>
        /// The pixel scale y.
        /// </summary>
        private double pixelScaleY;

        /// <summary>
        /// The tie point pixel x.
        /// </summary>
        private double tiePointPixelX;

        /// <summary>
        /// The tie point pixel y.
        /// </summary>
        private double tiePointPixelY;

        /// <summary>
        /// The tie point geo x.
        /// </summary>
        private double tiePointGeoX;

        /// <summary>
        /// The tie point geo y.
        /// </summary>
        private double tiePointGeoY;

        /// <summary>
        /// The width.
        /// </summary>
        private int width;

        /// <summary>
        /// The height.
        /// </summary>
        private int height;

        /// <summary>
        /// The bits per sample.
        /// </summary>
        private int bitsPerSample;

        /// <summary>
        /// The samples per pixel.
        /// </summary>
        private int samplesPerPixel;

        /// <summary>
        /// The sample format field.
        /// </summary>
        private FieldValue[] sampleFormatField;

        /// <summary>
        /// The sample format.
        /// </summary>
        private SampleFormat sampleFormat;

        #endregion

        #region constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoTiffHandler"/> class.
        /// </summary>
        public GeoTiffHandler()
        {
            this.logger = Logger.Get<GeoTiffHandler>(VXComponent.WinCanMapVX);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets a value indicating whether has geo transform.
        /// </summary>
        private bool hasGeoTransform => this.pixelScaleX != 0 && this.pixelScaleY != 0;

        #endregion

        #region public methods

        /// <summary>
        /// The try parse tiff.
        /// </summary>
        /// <param name="tiffFilePath">
        /// The tiff file path.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool TryParseTiff(string tiffFilePath)
        {
            // Opened read-only; the using block disposes the handle on every return path, so later
            // queries depend only on the copy held in buffer, never on the file.
            using (Tiff tiff = Tiff.Open(tiffFilePath, "r"))
            {
                // An open failure returns early before any field is touched, so an instance that
                // parsed an earlier file keeps that file's data.
                if (tiff == null)
                {
                    this.logger.Debug("Failed to open TIFF file.");
                    return false;
                }

                this.logger.Debug($"\nTIFF file loaded successfully: {tiffFilePath}");

                // Diagnostic only; it reads tags but sets no fields.
                this.PrintTags(tiff);

                // Order matters: width, height and sample layout must be set before
                // LoadImageIntoMemory sizes the buffer and before queries decode pixels. The scale
                // and tie point readers leave their fields unchanged when a tag is absent, so on a
                // fresh instance a missing scale tag keeps both scales at zero.
                this.ReadBasicInformation(tiff);
                this.PrintBasicInformation();
                this.ReadModelPixelScaleTag(tiff);
                this.ReadModelTiepointTag(tiff);

                // Only the pixel scale decides this; a file with scale but no tie point tag maps
                // from a tie point of zero in both pixel and geo space.
                if (this.hasGeoTransform)
                {
                    this.logger.Debug($"\n=== GeoTIFF transformation available ===");
                }

                this.LoadImageIntoMemory(tiff);
                // Only a scanline read failure sets buffer to null. An oversized image gets an
                // empty array instead, so parsing still returns true and every later query fails
                // the length check in GetValueForImageXY.
                if (this.buffer == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The get value for coordinates x y.
        /// </summary>
        /// <param name="geoX">
        /// The geo x.
        /// </param>
        /// <param name="geoY">
        /// The geo y.
        /// </param>
        /// <returns>
        /// The <see cref="double"/>.
        /// </returns>
        public double GetValueForCoordinatesXY(double geoX, double geoY)
        {
            if (this.hasGeoTransform)
            {
                // Column = (geoX − tieGeoX) / scaleX + tiePixelX, floored. With tie pixel (0,0),
                // tie geo (1000, 5000) and scale 10×10, geoX = 1025 gives floor(2.5) = 2. Floor
                // rather than a plain cast makes a point just left of the tie point, such as −0.5,
                // become −1 and fail the bounds check instead of landing in column 0.
                int pixelX = (int)Math.Floor((geoX - this.tiePointGeoX) / this.pixelScaleX + this.tiePointPixelX);
                // The geo Y difference is reversed because image rows count downward while
                // geographic Y counts upward: geoY = 4975 in the example gives (5000 − 4975) / 10
                // = 2.5, so row 2.
                int pixelY = (int)Math.Floor((this.tiePointGeoY - geoY) / this.pixelScaleY + this.tiePointPixelY);

                return this.GetValueForImageXY(pixelX, pixelY);
            }

            return double.NaN;
        }

        #endregion

        #region private methods

        /// <summary>
        /// The get value for image x y.
        /// </summary>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <returns>
        /// The <see cref="double"/>.
        /// </returns>
        private double GetValueForImageXY(int x, int y)
        {
            // Stays NaN for every branch that does not assign a decoded single-sample value.
            var value = double.NaN;

            if (x >= 0 && x < this.width && y >= 0 && y < this.height)
            {
                if (this.hasGeoTransform)
                {
                    // Inverse of the forward mapping, used only for logging; for pixel (2, 2) in
                    // the example above it gives (1020, 4980), the cell's corner and not the point
                    // that was queried.
                    double geoX = this.tiePointGeoX + (x - this.tiePointPixelX) * this.pixelScaleX;
                    double geoY = this.tiePointGeoY - (y - this.tiePointPixelY) * this.pixelScaleY;
                    this.logger.Debug($"\nPixel coordinates: ({x}, {y})");
                    this.logger.Debug($"Geographic coordinates: X={geoX:F6}, Y={geoY:F6}");
                }

                // Integer division of total bits by 8: 16 bits × 1 sample gives 2 bytes, and 8
                // bits × 3 samples gives 3. The long casts keep these products and the offset
                // below from overflowing int.
                long bytesPerPixel = ((long)this.bitsPerSample * this.samplesPerPixel) / 8;
                // Rows are scanlineSize bytes laid end to end, with all samples of a pixel next to
                // each other. With a 2000-byte scanline, 2 bytes per pixel and pixel (3, 2), the
                // offset is 2 × 2000 + 3 × 2 = 4006.
                long offset = (long)y * this.scanlineSize + x * bytesPerPixel;

                // Requires the whole pixel to lie inside the buffer, and at least one byte even
                // when bytesPerPixel rounds down to 0. It also rejects the empty buffer left by a
                // size failure.
                if (this.buffer == null || offset < 0 || offset + Math.Max(bytesPerPixel, 1) > this.buffer.Length)
                {
                    logger.Error($"Pixel data for ({x}, {y}) is outside the loaded image data.");
                    return double.NaN;
                }

                // Fits in int because the check above keeps it below buffer.Length.
                int pixelOffset = (int)offset;

                this.logger.Debug($"Pixel value: ");
                // Only single-sample pixels produce a numeric result; the branches for other
                // sample counts just log.
                if (this.samplesPerPixel == 1)
                {
                    if (this.bitsPerSample == 8)
                    {
                        byte pixelValue = this.buffer[pixelOffset];
                        value = pixelValue;
                        this.logger.Debug(pixelValue.ToString());
                    }
                    else if (this.bitsPerSample == 16)
                    {
                        if (this.sampleFormat == SampleFormat.IEEEFP)
                        {
                            ushort floatBits = BitConverter.ToUInt16(this.buffer, pixelOffset);
                            value = floatBits;
                            this.logger.Debug(floatBits.ToString());
                        }
                        else if (this.sampleFormat == SampleFormat.INT)
                        {
                            short intValue = BitConverter.ToInt16(this.buffer, pixelOffset);
                            value = intValue;
                            this.logger.Debug(intValue.ToString());
                        }
                        else
                        {
                            ushort pixelValue = BitConverter.ToUInt16(this.buffer, pixelOffset);
                            value = pixelValue;
                            this.logger.Debug(pixelValue.ToString());
                        }
                    }
                    else if (this.bitsPerSample == 32)
                    {
                        // 32-bit samples are read as float for IEEEFP, as signed for INT, and as
                        // unsigned for UINT or any other format value. BitConverter uses the host
                        // byte order.
                        if (this.sampleFormat == SampleFormat.IEEEFP)
                        {
                            float floatValue = BitConverter.ToSingle(this.buffer, pixelOffset);
                            value = floatValue;
                            this.logger.Debug(floatValue.ToString());
                        }
                        else if (this.sampleFormat == SampleFormat.INT)
                        {
                            int intValue = BitConverter.ToInt32(this.buffer, pixelOffset);
                            value = intValue;
                            this.logger.Debug(intValue.ToString());
                        }
                        else
                        {
                            uint pixelValue = BitConverter.ToUInt32(this.buffer, pixelOffset);
                            value = pixelValue;
                            this.logger.Debug(pixelValue.ToString());
                        }
                    }
                    else if (this.bitsPerSample == 64)
                    {
                        // Any 64-bit format other than IEEEFP, INT included, is read as ulong;
                        // converting that to double loses precision above 2^53.
                        if (this.sampleFormat == SampleFormat.IEEEFP)
                        {
                            double doubleValue = BitConverter.ToDouble(this.buffer, pixelOffset);
                            value = doubleValue;
                            this.logger.Debug(doubleValue.ToString());
                        }
                        else
                        {
                            ulong pixelValue = BitConverter.ToUInt64(this.buffer, pixelOffset);
                            value = pixelValue;
                            this.logger.Debug(pixelValue.ToString());
                        }
                    }
                    else
                    {
                        // Any other bit depth, including depths below 8, logs a warning and
                        // returns NaN.
                        logger.Warning($"[Unsupported bit depth: {this.bitsPerSample}]");
                    }
                }
                else if (this.samplesPerPixel == 3)
                {
                    // Three-sample pixels are logged per channel and always return NaN; 8-bit,
                    // 16-bit and 32-bit float channels lie 1, 2 and 4 bytes apart, and any other
                    // combination logs nothing.
                    value = Double.NaN;
                    if (this.bitsPerSample == 8)
                    {
                        this.logger.Debug($"R={this.buffer[pixelOffset]}, G={this.buffer[pixelOffset + 1]}, B={this.buffer[pixelOffset + 2]}");
                    }
                    else if (this.bitsPerSample == 16)
                    {
                        ushort r = BitConverter.ToUInt16(this.buffer, pixelOffset);
                        ushort g = BitConverter.ToUInt16(this.buffer, pixelOffset + 2);
                        ushort b = BitConverter.ToUInt16(this.buffer, pixelOffset + 4);
                        this.logger.Debug($"R={r}, G={g}, B={b}");
                    }
                    else if (this.bitsPerSample == 32 && this.sampleFormat == SampleFormat.IEEEFP)
                    {
                        float r = BitConverter.ToSingle(this.buffer, pixelOffset);
                        float g = BitConverter.ToSingle(this.buffer, pixelOffset + 4);
                        float b = BitConverter.ToSingle(this.buffer, pixelOffset + 8);
                        this.logger.Debug($"R={r}, G={g}, B={b}");
                    }
                }
                else if (this.samplesPerPixel == 4)
                {
                    // Four-sample pixels are handled like the three-sample case: only 8-bit and
                    // 32-bit float are logged, and the result is NaN.
                    value = Double.NaN;
                    if (this.bitsPerSample == 8)
                    {
                        this.logger.Debug($"C1={this.buffer[pixelOffset]}, C2={this.buffer[pixelOffset + 1]}, C3={this.buffer[pixelOffset + 2]}, C4={this.buffer[pixelOffset + 3]}");
                    }
                    else if (this.bitsPerSample == 32 && this.sampleFormat == SampleFormat.IEEEFP)
                    {
                        float c1 = BitConverter.ToSingle(this.buffer, pixelOffset);
                        float c2 = BitConverter.ToSingle(this.buffer, pixelOffset + 4);
                        float c3 = BitConverter.ToSingle(this.buffer, pixelOffset + 8);
                        float c4 = BitConverter.ToSingle(this.buffer, pixelOffset + 12);
                        this.logger.Debug($"C1={c1}, C2={c2}, C3={c3}, C4={c4}");
                    }
                }
                else
                {
                    logger.Warning($"[Unsupported samples per pixel: {this.samplesPerPixel}]");
                }
            }
            else
            {
                // Reached for negative indices and for any index at or past width or height,
                // including every query when a dimension tag was missing and read as 0.
                logger.Error($"Coordinates out of bounds. Valid range: X=[0-{this.width - 1}], Y=[0-{this.height - 1}]");
            }

            return value;
        }

        /// <summary>
        /// The print basic information.
        /// </summary>
        private void PrintBasicInformation()
        {
            // Reports the fields as they are now, so it is only meaningful after
            // ReadBasicInformation.
            this.logger.Debug($"\n=== Image Information ===");
            this.logger.Debug($"Width: {this.width}");
            this.logger.Debug($"Height: {this.height}");
            this.logger.Debug($"Bits per sample: {this.bitsPerSample}");
            this.logger.Debug($"Samples per pixel: {this.samplesPerPixel}");
            this.logger.Debug($"Sample format: {this.sampleFormat}");
        }

        /// <summary>
        /// The print tags.
        /// </summary>
        /// <param name="tiff">
        /// The tiff.
        /// </param>
        private void PrintTags(Tiff tiff)
        {
            this.logger.Debug("\n=== TIFF Tags and Values ===\n");

            // Asks for every TiffTag enum value. Tags the file lacks return null and still produce
            // a debug line, which is empty.
            foreach (TiffTag tag in Enum.GetValues(typeof(TiffTag)))
            {
                FieldValue[] fieldValues = tiff.GetField(tag);
                StringBuilder valueString = new StringBuilder();

                if (fieldValues != null)
                {
                    valueString.Append($"{tag} ({(int)tag}): ");
                    for (int i = 0; i < fieldValues.Length; i++)
                    {
                        // Null entries are skipped along with their separator; each non-null value
                        // except the one at the final index is followed by ", ".
                        if (fieldValues[i].Value != null)
                        {
                            if (fieldValues[i].Value is byte[] byteArray)
                            {
                                valueString.Append($"[Byte array, length: {byteArray.Length}]");
                            }
                            else if (fieldValues[i].Value is short[] shortArray)
                            {
                                // Short arrays show at most ten elements; a 12-element array
                                // prints its first ten followed by "...".
                                valueString.Append($"[{string.Join(", ", shortArray.Take(10))}{(shortArray.Length > 10 ? "..." : "")}]");
                            }
                            else
                            {
                                // Any other value type is appended through its ToString result.
                                valueString.Append(fieldValues[i].Value);
                            }

                            if (i < fieldValues.Length - 1)
                            {
                                valueString.Append(", ");
                            }
                        }
                    }
                }

                this.logger.Debug(valueString.ToString());
            }
        }

        /// <summary>
        /// The read basic information.
        /// </summary>
        /// <param name="tiff">
        /// The tiff.
        /// </param>
        private void ReadBasicInformation(Tiff tiff)
        {
            // Only the first value of each tag is used, and a missing tag becomes 0 through the
            // null-conditional and ?? operators.
            this.width = tiff.GetField(TiffTag.IMAGEWIDTH)?[0].ToInt() ?? 0;
            this.height = tiff.GetField(TiffTag.IMAGELENGTH)?[0].ToInt() ?? 0;
            this.bitsPerSample = tiff.GetField(TiffTag.BITSPERSAMPLE)?[0].ToInt() ?? 0;
            this.samplesPerPixel = tiff.GetField(TiffTag.SAMPLESPERPIXEL)?[0].ToInt() ?? 0;
            this.sampleFormatField = tiff.GetField(TiffTag.SAMPLEFORMAT);
            // UINT is used when the SAMPLEFORMAT tag is absent, which matches the TIFF default of
            // unsigned integer data.
            this.sampleFormat = SampleFormat.UINT;

            if (sampleFormatField != null)
            {
                // Only the first entry is used, so every sample of a pixel is treated as having
                // the first sample's format.
                this.sampleFormat = (SampleFormat)sampleFormatField[0].ToInt();
            }
        }

        /// <summary>
        /// The read model pixel scale tag.
        /// </summary>
        /// <param name="tiff">
        /// The tiff.
        /// </param>
        private void ReadModelPixelScaleTag(Tiff tiff)
        {
            FieldValue[] fieldValues = tiff.GetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG);
            // The scale values are taken from the second element as raw bytes; a tag with fewer
            // than two elements leaves the scale fields unchanged.
            if (fieldValues != null && fieldValues.Length >= 2)
            {
                byte[] dataBytes = fieldValues[1].ToByteArray();

                // Three doubles, X, Y and Z, need 24 bytes. A shorter payload leaves the scale at
                // its previous value, which is zero on a fresh instance, so hasGeoTransform stays
                // false.
                if (dataBytes.Length >= 24)
                {
                    this.pixelScaleX = BitConverter.ToDouble(dataBytes, 0);
                    this.pixelScaleY = BitConverter.ToDouble(dataBytes, 8);
                    double pixelScaleZ = BitConverter.ToDouble(dataBytes, 16);

                    this.logger.Debug($"\nPixel Scale: X={this.pixelScaleX}, Y={this.pixelScaleY}, Z={pixelScaleZ}");
                }
            }
        }

        /// <summary>
        /// The load image into memory.
        /// </summary>
        /// <param name="tiff">
        /// The tiff.
        /// </param>
        private void LoadImageIntoMemory(Tiff tiff)
        {
            // ScanlineSize is the byte length of one decoded row, the unit ReadScanline writes and
            // the row stride GetValueForImageXY uses.
            this.scanlineSize = tiff.ScanlineSize();
            // Multiplied as long so that an oversized image is detected rather than wrapping:
            // 40000 bytes × 60000 rows = 2.4e9, above int.MaxValue, so it is rejected.
            long bufferSize = (long)this.scanlineSize * this.height;
            if (this.scanlineSize < 0 || this.height < 0 || bufferSize > int.MaxValue)
            {
                this.logger.Error($"Image data size not supported: scanline size {this.scanlineSize}, height {this.height}");
                // An empty array rather than null, so TryParseTiff still reports success while
                // every query fails its buffer length check.
                this.buffer = new byte[0];
                return;
            }

            this.buffer = new byte[bufferSize];
            for (int row = 0; row < this.height; row++)
            {
                // Each row is written at row × scanlineSize; this int product fits because the
                // whole buffer was checked against int.MaxValue. Sample 0 means only the first
                // plane is read.
                if (!tiff.ReadScanline(this.buffer, row * this.scanlineSize, row, 0))
                {
                    this.logger.Error($"Failed to read scanline {row}.");
                    // Discards rows that were already read; the null buffer makes TryParseTiff
                    // return false.
                    this.buffer = null;
                    return;
                }
            }
        }

        /// <summary>
        /// The read model tiepoint tag.
        /// </summary>
        /// <param name="tiff">
        /// The tiff.
        /// </param>
        private void ReadModelTiepointTag(Tiff tiff)
        {
            FieldValue[] fieldValues = tiff.GetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG);
            if (fieldValues != null && fieldValues.Length >= 2)
            {
                byte[] dataBytes = fieldValues[1].ToByteArray();

                // One tie point is six doubles (pixel I, J, K, then geo X, Y, Z), 48 bytes. Only
                // the first tie point is read, even when the tag holds more.
                if (dataBytes.Length >= 48)
                {
                    this.tiePointPixelX = BitConverter.ToDouble(dataBytes, 0);
                    this.tiePointPixelY = BitConverter.ToDouble(dataBytes, 8);
                    double pixelZ = BitConverter.ToDouble(dataBytes, 16);
                    this.tiePointGeoX = BitConverter.ToDouble(dataBytes, 24);
                    this.tiePointGeoY = BitConverter.ToDouble(dataBytes, 32);
                    double geoZ = BitConverter.ToDouble(dataBytes, 40);

                    this.logger.Debug($"Tie Point - Pixel: ({this.tiePointPixelX}, {this.tiePointPixelY}, {pixelZ})");
                    this.logger.Debug($"Tie Point - Geo: ({this.tiePointGeoX}, {this.tiePointGeoY}, {geoZ})");
                }
            }
        }
        #endregion
    }
}
