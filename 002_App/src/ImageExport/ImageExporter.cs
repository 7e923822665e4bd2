/*
 * Exports the raw bytes of one view's data region from a buffered file into a file under a folder
 * tree built from the project's brand fields. The constructor fixes the output root and throws
 * when that directory does not exist. Serialize appends a car-brand, an ECU-brand and a sub-brand
 * level to the root, using a fixed piece when a field is empty. It then builds a file name from
 * the record name, DescribeFormat's text and a new Guid, copies width × height × element-size
 * bytes starting at the record's address, and writes them. The static helpers below wrap the
 * casts, string joins and file-system calls both parts use.
 */
namespace ImageExport;

using System;
using System.IO;
using System.Runtime.CompilerServices;
using Exporting;
using App.Graphing.Data;
using ProjectData;
using FileBuffers;
using Items3;
using App.Graphing.Formatting;
using static Localization3.StringTable;
using App.Graphing.Addressing;

public partial class ImageExporter : IExporter
{
    /// <summary>
    /// Root folder set once in the constructor; it is typed object, so every use goes through
    /// helpers that cast it to string.
    /// </summary>
    private readonly object _outputDirectory;

    #region Constructors

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ImageExporter(string directory)
    {
        ResetState();
        _outputDirectory = "";
        InitializeInstance(this);
        _outputDirectory = directory;

        // Directory.Exists returns false for a null, empty, missing or inaccessible path, so any
        // of these makes the constructor throw ArgumentException and no exporter is created.
        if (!DirectoryExists(_outputDirectory))
        {
            throw new ArgumentException(GetFormatName(26500), GetFormatName(26540));
        }
    }

    #endregion

    #region Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Serialize(PageNavigator view, ProjectView project, BufferedFile buffer)
    {
        string d;
        string e;
        int f;
        byte[] g;

        d = (string) Concat2(_outputDirectory, GetFormatName(26564));
        // Each brand level follows one pattern: a non-empty field becomes its own subfolder under
        // d, created if missing, while an empty field is replaced by a fixed piece appended to d.
        if (IsEmpty(GetCarBrand(project)))
        {
            d = (string) Concat2(_outputDirectory, GetFormatName(26588));
            if (!DirectoryExists(d))
            {
                EnsureDirectory(d);
            }
        }
        else
        {
            if (!DirectoryExists(Concat3(_outputDirectory, GetFormatName(26570), GetCarBrand(project))))
            {
                // Directory.CreateDirectory also creates any missing parent folders and does
                // nothing if the folder already exists.
                EnsureDirectory(Concat3(_outputDirectory, GetFormatName(26576), GetCarBrand(project)));
            }

            d = (string) Concat3(_outputDirectory, GetFormatName(26582), GetCarBrand(project));
        }

        if (IsEmpty(GetEcuBrand(project)))
        {
            d = (string) Concat2(d, GetFormatName(26634));
            if (!DirectoryExists(d))
            {
                EnsureDirectory(d);
            }
        }
        else
        {
            // From here on the paths are built on d, which holds the car-brand folder or its
            // fallback. When the ECU brand is empty, the fallback piece is likewise appended to d,
            // so the car-brand folder stays in the path.
            if (!DirectoryExists(Concat3(d, GetFormatName(26616), GetEcuBrand(project))))
            {
                EnsureDirectory(Concat3(d, GetFormatName(26622), GetEcuBrand(project)));
            }

            d = (string) Concat3(d, GetFormatName(26628), GetEcuBrand(project));
        }

        // Unlike the two levels above, an empty sub-brand creates no folder; the piece is only
        // appended to d. File.WriteAllBytes throws DirectoryNotFoundException when the final
        // folder does not exist.
        if (IsEmpty(GetSubBrand(project)))
        {
            d = (string) Concat2(d, GetFormatName(26686));
        }
        else
        {
            if (!DirectoryExists(Concat3(d, GetFormatName(26662), GetSubBrand(project))))
            {
                EnsureDirectory(Concat3(d, GetFormatName(26668), GetSubBrand(project)));
            }

            // The non-empty branch appends one more piece after the sub-brand name, so the file
            // name that follows is joined after that piece.
            d = (string) Concat4(d, GetFormatName(26674), GetSubBrand(project), GetFormatName(26680));
        }

        // The file name alternates fixed pieces with the record name, the format description and a
        // Guid made on every call, so two exports of the same view get different names and neither
        // replaces the other.
        var j = new object[7];
        j[0] = GetFormatName(26692);
        j[1] = GetName(view);
        j[2] = GetFormatName(26698);
        j[3] = DescribeFormat(view);
        j[4] = GetFormatName(26704);
        j[5] = NewId();
        j[6] = GetFormatName(26710);
        e = (string) ConcatArray(j);

        // Byte length of the region: for example, axis sizes 4 and 3 with 2 bytes per element give
        // f = 24, so bytes Address through Address+23 are copied.
        f = GetSize(GetWidth(view)) * GetSize(GetHeight(view)) * GetBitsPerPixel(GetChannel(view));
        g = new byte[f];

        // Reads one byte at a time through the buffer's indexer at Address + h, so the whole
        // region has to lie inside the buffer.
        for (var h = 0; h < f; h++)
        {
            g[h] = ReadByte(buffer, GetAddress(view) + h);
        }

        // e is joined straight onto d; File.WriteAllBytes creates the file, or overwrites it if it
        // already exists.
        WriteFile(Concat2(d, e), g);
    }

    /// <summary>
    /// Builds the format part of the file name from a formatted string of the two axis sizes, then
    /// a separator piece, a piece for the element kind, another piece and a piece chosen by
    /// signedness.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private string DescribeFormat(PageNavigator view)
    {
        var b = (string) FormatString(GetFormatName(26716), GetSize(GetWidth(view)), GetSize(GetHeight(view)));
        b = (string) Concat2(b, GetFormatName(26742));

        var d = GetKind(GetChannel(view));

        // Kinds not listed here add nothing, so the text goes straight from the separator to the
        // piece before the signedness part.
        switch (d)
        {
            case CacheMode.DataTypeKind.Float:
                b = (string) Concat2(b, GetFormatName(26778));
                break;
            case CacheMode.DataTypeKind.Byte:
                b = (string) Concat2(b, GetFormatName(26748));
                break;
            case CacheMode.DataTypeKind.DWord:
                b = (string) Concat2(b, GetFormatName(26766));
                break;
            case CacheMode.DataTypeKind.Double:
                b = (string) Concat2(b, GetFormatName(26802));
                break;
            case CacheMode.DataTypeKind.Word:
                b = (string) Concat2(b, GetFormatName(26754));
                break;
            case CacheMode.DataTypeKind.Custom:
                b = (string) Concat2(b, GetFormatName(26820));
                break;
            case CacheMode.DataTypeKind.QWord:
                b = (string) Concat2(b, GetFormatName(26790));
                break;
        }

        b = (string) Concat2(b, GetFormatName(26838));
        b = (string) Concat2(b, IsSigned(GetChannel(view)) ? GetFormatName(26850) : GetFormatName(26844));

        return b;
    }

    #endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResetState() => Diagnostics2.Bootstrapper.Initialize();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool DirectoryExists(object a) => Directory.Exists((string) a);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object Concat2(object a, object b) => (string) a + (string) b;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCarBrand(object a) => ((ProjectView) a).CarBrand;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsEmpty(object a) => string.IsNullOrEmpty((string) a);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object Concat3(object a, object b, object c) =>
        (string) a + (string) b + (string) c;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object EnsureDirectory(object a) => Directory.CreateDirectory((string) a);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetEcuBrand(object a) => ((ProjectView) a).EcuBrand;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetSubBrand(object a) => ((ProjectView) a).GetEcuType();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object Concat4(object a, object b, object c, object d) =>
        (string) a + (string) b + (string) c + (string) d;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetName(object a) => ((DataRecord) a).Name;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Guid NewId() => Guid.NewGuid();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatArray(object a) => string.Concat((object[]) a);

    /// <summary>
    /// GetWidth and GetHeight return the view's Page and PendingPage. GetSize casts each one to
    /// Axis and reads its Size, the element count along that dimension.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetWidth(object a) => ((PageNavigator) a).Page;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetSize(object a) => ((Axis) a).Size;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetHeight(object a) => ((PageNavigator) a).PendingPage;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetChannel(object a) => ((DataRecord) a).GetFormatCode();

    /// <summary>
    /// Returns NumBytes, the number of bytes per element, which is why f in Serialize is a length
    /// in bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetBitsPerPixel(object a) => ((DataFormatAdapter) a).NumBytes;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int GetAddress(object a) => ((DataRecord) a).Address;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static byte ReadByte(object a, int b) => ((BufferedFile) a)[b];

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void WriteFile(object a, object b) => File.WriteAllBytes((string) a, (byte[]) b);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object FormatString(object a, object b, object c) => string.Format((string) a, b, c);

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static CacheMode.DataTypeKind GetKind(object a) =>
        ((DataFormatAdapter) a).Type;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool IsSigned(object a) => ((DataFormatAdapter) a).Signed;
    internal static void InitializeInstance(object a) { }
}
