/*
 * Draws a labelled 3D chart frame through a SceneRenderer: a floor grid whose lines come from the
 * Rows and Columns axes, plus two upright walls of 16 value levels between RangeEnd and
 * RangeStart. The constructor builds a Direct3D text font. Render reads the camera azimuth again
 * before each element and uses two range tests to pick which sides of the box get walls and
 * labels. Dispose releases the font and clears the references. The small static helpers cast the
 * untyped fields and forward each call to the renderer, camera, axis or formatter.
 */
using System;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using SlimDX;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using RenderJobs;
using Items3;

namespace Rendering2
{
    public partial class GridOverlayRenderer : IRenderable, System.IDisposable
    {
        /// <summary>
        /// Held as object and cast back by each helper to SceneRenderer, RenderHost or the model
        /// source; set to null by Dispose.
        /// </summary>
        private object renderer;
        /// <summary>
        /// Direct3D font created once in the constructor and shared by every label; released only
        /// in Dispose.
        /// </summary>
        private readonly object textFont;
        private Axis rows;
        private Axis columns;
        /// <summary>
        /// Value range spread over the 16 vertical levels, with RangeEnd as the value at level 0 (y
        /// = 0).
        /// </summary>
        private double rangeStart;
        private double rangeEnd;
        private System.Drawing.Color axisColor;
        private System.Drawing.Color gridColor;
        private System.Drawing.Color textColor;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GridOverlayRenderer(Rendering3.SceneRenderer renderer)
        {
            InitializeRuntime();
            InitializeInstance(this);
            this.renderer = renderer;
            System.Drawing.Font font = null;

            // The GDI font is only needed while the Direct3D font is built; the finally disposes
            // it whether or not that creation throws.
            try
            {
                font = new System.Drawing.Font(Localization3.StringTable.GetFormatName(47016), 8f, System.Drawing.FontStyle.Regular);
                // The renderer must also be a Core2.RenderHost, since GetRenderDevice casts to it;
                // otherwise InvalidCastException is thrown here and the instance is never
                // returned.
                textFont = new SlimDX.Direct3D9.Font((SlimDX.Direct3D9.Device)GetRenderDevice(renderer), font);
            }
            finally
            {
                if(font != null)
                    DisposeObject(font);
            }

            // Default colours; they can be changed through the properties at any time before
            // Render.
            AxisColor = System.Drawing.Color.Black;
            GridColor = System.Drawing.Color.Gray;
            TextColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Its Size sets how many lines run along z at x = index * rowSpacing, and its items supply
        /// their labels.
        /// </summary>
        public Axis Rows
        {
            get { return rows; }
            set { rows = value; }
        }

        /// <summary>
        /// Its Size sets how many lines run along x at z = index * columnSpacing, and its items
        /// supply their labels.
        /// </summary>
        public Axis Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public double RangeStart
        {
            get { return rangeStart; }
            set { rangeStart = value; }
        }

        public double RangeEnd
        {
            get { return rangeEnd; }
            set { rangeEnd = value; }
        }

        public System.Drawing.Color AxisColor
        {
            get { return axisColor; }
            set { axisColor = value; }
        }

        public System.Drawing.Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        public System.Drawing.Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Render()
        {
            // Render draws nothing while either axis is null, which also covers calls made after
            // Dispose.
            if(Rows == null)
                return;

            if(Columns == null)
                return;

            // A 32-unit span is divided by the item count, and the extent is the last line's
            // offset, so the grid stops short of 32. With 4 items the spacing is 8, lines sit at
            // 0, 8, 16 and 24, and the extent is 24.
            float rowSpacing = 32f / GetSize(Rows);
            float columnSpacing = 32f / GetSize(Columns);
            float rowExtent = (GetSize(Rows) - 1) * rowSpacing;
            float columnExtent = (GetSize(Columns) - 1) * columnSpacing;
            SlimDX.Color4 color4;
            float level;
            float azimuth;

            // Floor lines along x, one per column item. The first and last take AxisColor and the
            // inner ones GridColor.
            for(int index = 0; index < GetSize(Columns); ++index)
            {
                color4 = index <= 0 || index >= GetSize(Columns) - 1 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);
                DrawLine(renderer, new SlimDX.Vector3(0f, 0f, index * columnSpacing), new SlimDX.Vector3(rowExtent, 0f, index * columnSpacing), color4);

                // The azimuth is read again in every iteration, so each element follows the camera
                // as it is at that moment.
                azimuth = ToFloat(ReadCanvasValue(renderer));

                // Test A, used for the x side throughout, is true when the azimuth is inside
                // (-1.7, 1.7) or beyond ±4.8. True puts the column label at x = 32 and false at x
                // = -5. For example, an azimuth of 2.0 gives false.
                if(azimuth > -1.7f && azimuth < 1.7f || azimuth > 4.8f || azimuth < -4.8f)
                    DrawText(renderer, textFont, new SlimDX.Vector3(32f, 0f, index * columnSpacing), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47054), GetItemAt(Columns, index)));
                else
                    DrawText(renderer, textFont, new SlimDX.Vector3(-5f, 0f, index * columnSpacing), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47032), GetItemAt(Columns, index)));
            }

            // Floor lines along z, one per row item, spanning 0 to columnExtent.
            for(int index = 0; index < GetSize(Rows); ++index)
            {
                color4 = index <= 0 || index >= GetSize(Rows) - 1 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);
                DrawLine(renderer, new SlimDX.Vector3(index * rowSpacing, 0f, 0f), new SlimDX.Vector3(index * rowSpacing, 0f, columnExtent), color4);

                azimuth = ToFloat(ReadCanvasValue(renderer));

                // Test B, used for the z side throughout, is true when the azimuth is at most -3.2
                // or from 0.2 to 3.4. True puts the row label at z = 32 and false at z = -2. An
                // azimuth of 2.0 gives true.
                if(!(azimuth > -3.2 && azimuth < 0.2) && !(azimuth > 3.4))
                    DrawText(renderer, textFont, new SlimDX.Vector3(index * rowSpacing, 0f, 32f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47098), GetItemAt(Rows, index)));
                else
                    DrawText(renderer, textFont, new SlimDX.Vector3(index * rowSpacing, 0f, -2f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47076), GetItemAt(Rows, index)));
            }

            // Sixteen horizontal levels at y = index * 2, from 0 to 30. Test B decides whether
            // they go on the z = 0 wall across the full x extent, or at z = columnExtent from x 0
            // to 30. Index 0 and 15 use AxisColor.
            for(int index = 0; index < 16; ++index)
            {
                color4 = index <= 0 || index >= 15 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);

                azimuth = ToFloat(ReadCanvasValue(renderer));

                if(!(azimuth > -3.2 && azimuth < 0.2) && !(azimuth > 3.4))
                {
                    DrawLine(renderer, new SlimDX.Vector3(0f, index * 2f, 0f), new SlimDX.Vector3(rowExtent, index * 2f, 0f), color4);
                    // The level value starts at RangeEnd for index 0 and climbs in steps of
                    // (RangeStart - RangeEnd) / 16, so index 15 stops one step short of
                    // RangeStart. With RangeEnd 0 and RangeStart 100 the labels read 0, 6.25, ...
                    // 93.75.
                    level = (float)(RangeStart - RangeEnd) / 16f * index + (float)RangeEnd;

                    azimuth = ToFloat(ReadCanvasValue(renderer));

                    // Test A then places this level's label at x = -5 or x = 35, at z = 30 on this
                    // wall.
                    if(azimuth > -1.7f && azimuth < 1.7f || azimuth > 4.8f || azimuth < -4.8f)
                        DrawText(renderer, textFont, new SlimDX.Vector3(-5f, index * 2f, 30f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47160), (object)level));
                    else
                        DrawText(renderer, textFont, new SlimDX.Vector3(35f, index * 2f, 30f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47180), (object)level));
                }
                else
                {
                    DrawLine(renderer, new SlimDX.Vector3(0f, index * 2f, columnExtent), new SlimDX.Vector3(30f, index * 2f, columnExtent), color4);
                    // Same level value and label rule as the other branch, with the labels placed
                    // at z = 0.
                    level = (float)(RangeStart - RangeEnd) / 16f * index + (float)RangeEnd;

                    azimuth = ToFloat(ReadCanvasValue(renderer));

                    if(azimuth > -1.7f && azimuth < 1.7f || azimuth > 4.8f || azimuth < -4.8f)
                        DrawText(renderer, textFont, new SlimDX.Vector3(-5f, index * 2f, 0f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47120), (object)level));
                    else
                        DrawText(renderer, textFont, new SlimDX.Vector3(35f, index * 2f, 0f), TextColor.ToArgb(), FormatText(Localization3.StringTable.GetFormatName(47140), (object)level));
                }
            }

            // Vertical lines rise to y = 30 at each row position, on the same z wall that test B
            // chose for the levels.
            for(int index = 0; index < GetSize(Rows); ++index)
            {
                color4 = index <= 0 || index >= GetSize(Rows) - 1 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);

                azimuth = ToFloat(ReadCanvasValue(renderer));

                if(!(azimuth > -3.2 && azimuth < 0.2) && !(azimuth > 3.4))
                    DrawLine(renderer, new SlimDX.Vector3(index * rowSpacing, 0f, 0f), new SlimDX.Vector3(index * rowSpacing, 30f, 0f), color4);
                else
                    DrawLine(renderer, new SlimDX.Vector3(index * rowSpacing, 0f, columnExtent), new SlimDX.Vector3(index * rowSpacing, 30f, columnExtent), color4);
            }

            // Level lines on the side wall span the full z extent, and test A puts that wall at x
            // = 0 or x = rowExtent.
            for(int index = 0; index < 16; ++index)
            {
                color4 = index <= 0 || index >= 15 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);

                azimuth = ToFloat(ReadCanvasValue(renderer));

                if(azimuth > -1.7f && azimuth < 1.7f || azimuth > 4.8f || azimuth < -4.8f)
                    DrawLine(renderer, new SlimDX.Vector3(0f, index * 2f, 0f), new SlimDX.Vector3(0f, index * 2f, columnExtent), color4);
                else
                    DrawLine(renderer, new SlimDX.Vector3(rowExtent, index * 2f, 0f), new SlimDX.Vector3(rowExtent, index * 2f, columnExtent), color4);
            }

            // Vertical lines rise at each column position, on the same x wall that test A chose
            // above.
            for(int index = 0; index < GetSize(Columns); ++index)
            {
                color4 = index <= 0 || index >= GetSize(Columns) - 1 ? new SlimDX.Color4(AxisColor) : new SlimDX.Color4(GridColor);

                azimuth = ToFloat(ReadCanvasValue(renderer));

                if(azimuth > -1.7f && azimuth < 1.7f || azimuth > 4.8f || azimuth < -4.8f)
                    DrawLine(renderer, new SlimDX.Vector3(0f, 0f, index * columnSpacing), new SlimDX.Vector3(0f, 30f, index * columnSpacing), color4);
                else
                    DrawLine(renderer, new SlimDX.Vector3(rowExtent, 0f, index * columnSpacing), new SlimDX.Vector3(rowExtent, 30f, index * columnSpacing), color4);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The font field keeps its reference after release. Rows becomes null, so a later
            // Render returns at once.
            if(textFont != null)
                ReleaseComObject(textFont);

            renderer = null;
            Rows = null;
            Columns = null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRenderDevice(object value)
        {
            // Throws InvalidCastException unless the object is a Core2.RenderHost.
            return ((Core2.RenderHost)value).GetDevice();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value)
        {
            ((System.IDisposable)value).Dispose();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSize(object value)
        {
            // Size drives both the loop counts and the spacing in Render.
            return ((Axis)value).Size;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawLine(object target, SlimDX.Vector3 start, SlimDX.Vector3 end, SlimDX.Color4 color)
        {
            ((Rendering3.SceneRenderer)target).DrawQuad(start, end, color);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadCanvasValue(object value)
        {
            // Returns the renderer's model object, which ToFloat then casts to Camera.ViewCamera
            // to read the azimuth.
            return ((Rendering3.SceneRenderer)value).GetModel();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static float ToFloat(object value)
        {
            // Throws InvalidCastException unless the model object is a Camera.ViewCamera.
            return ((Camera.ViewCamera)value).GetAzimuth();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemAt(object value, int index)
        {
            // Render only passes indexes from 0 to Size - 1.
            return ((Axis)value)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object argument)
        {
            // Passes a single argument, so string.Format throws FormatException if the looked-up
            // format is malformed or refers to any placeholder other than index 0.
            return string.Format((string)format, argument);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawText(object target, object font, SlimDX.Vector3 position, int color, object text)
        {
            ((Rendering3.SceneRenderer)target).DrawText((SlimDX.Direct3D9.Font)font, position, color, (string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReleaseComObject(object value)
        {
            ((SlimDX.ComObject)value).Dispose();
        }
        /// <summary>
        /// Does nothing; the constructor calls it with the new instance.
        /// </summary>
        internal static void InitializeInstance(object a) { }
    }
}
