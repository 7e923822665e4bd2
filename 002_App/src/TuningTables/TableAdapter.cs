/*
 * Wraps a map entity and the entity context that holds its data, so the table can be read as a
 * matrix from either the source view or the target view, and written back through a target writer.
 * Each read finds the table by the entity's data format and address, and sizes it by the entity's
 * Y and X axes. Reads from the target view also attach an encoder to the returned matrix. The
 * constructor rejects a null context or entity, and any entity whose data is not MapData, so the
 * casts in the helpers below can rely on those types.
 */
using System;

namespace TuningTables
{
    /// <summary>
    /// Represents a model of a map table.
    /// </summary>
    public sealed partial class TableAdapter
    {
        /// <summary>
        /// Both fields are stored as object and cast back to their real types by the static helpers
        /// each time they are used.
        /// </summary>
        private readonly object _context;
        private readonly object _entity;

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="context">Context that holds the data of the table.</param>
        /// <param name="entity">Map entity that describes the table.</param>
        public TableAdapter(Children.EntityContext context, Addressing.MapEntity entity)
        {
            ReportError();
            RegisterInstance(this);

            if (context == null)
                throw new ArgumentNullException(Localization3.StringTable.GetFormatName(189026));

            if (entity == null)
                throw new ArgumentNullException(Localization3.StringTable.GetFormatName(189032));

            // This type check is the precondition that lets the accessors below treat the entity
            // as a map.
            if (!(GetEntryData(entity) is SollaBex.Core.Metadata.MapData))
                throw new ArgumentException(Localization3.StringTable.GetFormatName(189038), Localization3.StringTable.GetFormatName(189064));

            _context = context;
            _entity = entity;
        }

        /// <summary>
        /// Gets a <see cref="Matrices2.MatrixBase"/> object that represents the
        /// original data of the model.
        /// </summary>
        public Matrices2.MatrixBase Original
        {
            get
            {
                // Reads from the source view and builds a new cursor on every get, passing the
                // entity's address, then the Y-axis size, then the X-axis size.
                return (Matrices2.MatrixBase)LookupTable(ReadTable(_context, GetEntryKey(_entity)), GetEntryAddress(_entity), GetCollectionSize(GetEntryRows(_entity)), GetCollectionSize(GetEntryPayload(_entity)));
            }
        }

        /// <summary>
        /// Gets the modified data of the model.
        /// </summary>
        public Matrices2.MatrixBase GetOriginal()
        {
            // This is the same lookup as Original but on the target view, and the cast throws
            // InvalidCastException if the cursor is not a DenseMatrix.
            Matrices.DenseMatrix a = (Matrices.DenseMatrix)LookupTable(OpenTable(_context, GetEntryKey(_entity)), GetEntryAddress(_entity), GetCollectionSize(GetEntryRows(_entity)), GetCollectionSize(GetEntryPayload(_entity)));

            // Gives the returned matrix an encoder built from a new target writer for the same
            // data format.
            StoreOriginal(a, LoadTable(_context, GetEntryKey(_entity)));

            return a;
        }

        /// <summary>
        /// Sets the modified data of the model.
        /// </summary>
        public void SetOriginal(Matrices2.MatrixBase a) => SetRow(LoadTable(_context, GetEntryKey(_entity)), GetEntryAddress(_entity), GetMatrixArray(a));

        internal static void ReportError()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        internal static object GetEntryData(object a) => ((Addressing.MapEntity)a).Data;

        internal static bool IsAlwaysTrue() => true;

        internal static bool IsAlwaysFalse() => false;

        internal static object GetEntryKey(object a) => ((Addressing.MapEntity)a).GetFormat();

        internal static object ReadTable(object a, object b) => ((Children.EntityContext)a).CreateSourceView((SollaBex.Core.Metadata.DataFormat)b);

        internal static int GetEntryAddress(object a) => ((Addressing.MapEntity)a).Address;

        internal static object GetEntryRows(object a) => ((Addressing.MapEntity)a).GetYAxis();

        internal static int GetCollectionSize(object a) => ((Axes.AxisWrapper)a).GetSize();

        internal static object GetEntryPayload(object a) => ((Addressing.MapEntity)a).GetXAxis();

        internal static object LookupTable(object a, int b, int c, int d) => ((BinaryDataReading.DataFormatSequence)a).CreateCursor(b, c, d);

        internal static object OpenTable(object a, object b) => ((Children.EntityContext)a).CreateTargetView((SollaBex.Core.Metadata.DataFormat)b);

        internal static object LoadTable(object a, object b) => ((Children.EntityContext)a).CreateTargetWriter((SollaBex.Core.Metadata.DataFormat)b);

        internal static void StoreOriginal(object a, object b) => ((Matrices.DenseMatrix)a).AttachEncoder((ValueEncoding.MatrixEncoder)b);

        internal static object GetMatrixArray(object a) => ((Matrices2.MatrixBase)a).ToArrayMatrix();

        /// <summary>
        /// The matrix is written at the entity's address. An ArrayMatrix passes through
        /// ToArrayMatrix as the same instance, so no copy is made first.
        /// </summary>
        internal static void SetRow(object a, int b, object c) => ((ValueEncoding.MatrixEncoder)a).WriteMatrix(b, (ArrayMatrices.ArrayMatrix)c);
        internal static void RegisterInstance(object a) { }
    }
}
