namespace App.MapSettings
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Graphing.Formatting;
    using CacheMode;
    using MapRecordAdapters;
    using Items;
    using Localization3;
    using ParentRefs;
    using SpinnerControls;

    public partial class MainForm
    {
        /// <summary>
        /// The dialog's controls, in the plainest form their fields and handlers show: the map's
        /// name (a combo offering the autocomplete list) and title, its address (hexadecimal) and
        /// enabled flag, its column and row counts, the value type (float, byte, word, long, with
        /// a signed box for the whole types), factor, offset, decimals, signed and reciprocal,
        /// the displayed minimum and maximum, and where the map goes in the tree: into a folder,
        /// into a group of bound maps of its size, or into a new group of a chosen kind. Captions
        /// whose text is hidden are left empty, except where the define-map dialog
        /// (SollaBexUi.TunerForm) holds the same caption.
        /// </summary>
        private void InitializeComponent()
        {
            pageKey = new Container();
            var nameBox = new ComboBox();
            var titleBox = new TextBox();
            var addressBox = new NumericSpinner();
            var enabledBox = new CheckBox();
            var colsBox = new NumericSpinner();
            var rowsBox = new NumericSpinner();
            var typeGroup = new GroupBox();
            var floatRadio = new RadioButton();
            var byteRadio = new RadioButton();
            var wordRadio = new RadioButton();
            var longRadio = new RadioButton();
            var typeSignedBox = new CheckBox();
            var factorBox = new TextBox();
            var offsetBox = new TextBox();
            var precisionBox = new TextBox();
            var signedBox = new CheckBox();
            var reciprocalBox = new CheckBox();
            var minimumBox = new TextBox();
            var maximumBox = new TextBox();
            var placeGroup = new GroupBox();
            var folderRadio = new RadioButton();
            var groupRadio = new RadioButton();
            var newGroupRadio = new RadioButton();
            var placeBox = new ComboBox();
            var kindBox = new ComboBox();
            var okButton = new Button();
            var cancelButton = new Button();
            var labels = new Label[10];
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] = new Label { AutoSize = true };
            }

            ((ISupportInitialize)addressBox).BeginInit();
            ((ISupportInitialize)colsBox).BeginInit();
            ((ISupportInitialize)rowsBox).BeginInit();
            typeGroup.SuspendLayout();
            placeGroup.SuspendLayout();
            SuspendLayout();

            Place(labels[0], 12, 12);
            labels[0].Text = StringTable.GetFormatName(42778);
            nameBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            nameBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            nameBox.BackColor = Color.Silver;
            nameBox.ForeColor = Color.Maroon;
            nameBox.FlatStyle = FlatStyle.Flat;
            Place(nameBox, 110, 9, 300);

            Place(labels[1], 12, 39);
            titleBox.BackColor = Color.Silver;
            titleBox.BorderStyle = BorderStyle.FixedSingle;
            Place(titleBox, 110, 36, 300);

            Place(labels[2], 12, 66);
            addressBox.Hexadecimal = true;
            addressBox.BackColor = Color.Silver;
            addressBox.BorderStyle = BorderStyle.FixedSingle;
            Place(addressBox, 110, 63, 100);
            enabledBox.AutoSize = true;
            Place(enabledBox, 230, 64);

            Place(labels[3], 12, 93);
            labels[3].Text = StringTable.GetFormatName(42816);
            colsBox.BackColor = Color.Silver;
            colsBox.BorderStyle = BorderStyle.FixedSingle;
            Place(colsBox, 110, 90, 50);
            rowsBox.BackColor = Color.Silver;
            rowsBox.BorderStyle = BorderStyle.FixedSingle;
            Place(rowsBox, 180, 90, 50);

            Place(typeGroup, 12, 118, 398);
            typeGroup.Height = 48;
            typeGroup.ForeColor = Color.FromArgb(224, 224, 224);
            Place(floatRadio, 10, 18, 70);
            Place(byteRadio, 85, 18, 70);
            Place(wordRadio, 160, 18, 70);
            Place(longRadio, 235, 18, 70);
            typeSignedBox.AutoSize = true;
            Place(typeSignedBox, 315, 19);
            typeGroup.Controls.AddRange(new Control[] { floatRadio, byteRadio, wordRadio, longRadio, typeSignedBox });

            Place(labels[4], 12, 177);
            Place(factorBox, 110, 174, 100);
            Place(labels[5], 220, 177);
            Place(offsetBox, 310, 174, 100);
            Place(labels[6], 12, 204);
            Place(precisionBox, 110, 201, 100);
            signedBox.AutoSize = true;
            Place(signedBox, 220, 203);
            reciprocalBox.AutoSize = true;
            Place(reciprocalBox, 310, 203);
            Place(labels[7], 12, 231);
            Place(minimumBox, 110, 228, 100);
            Place(labels[8], 220, 231);
            Place(maximumBox, 310, 228, 100);
            foreach (TextBox box in new[] { factorBox, offsetBox, precisionBox, minimumBox, maximumBox })
            {
                box.BackColor = Color.Silver;
                box.BorderStyle = BorderStyle.FixedSingle;
            }

            Place(placeGroup, 12, 256, 398);
            placeGroup.Height = 100;
            placeGroup.ForeColor = Color.FromArgb(224, 224, 224);
            Place(folderRadio, 10, 18, 120);
            Place(groupRadio, 135, 18, 120);
            Place(newGroupRadio, 260, 18, 130);
            placeBox.BackColor = Color.Silver;
            placeBox.FlatStyle = FlatStyle.Flat;
            Place(placeBox, 10, 44, 378);
            kindBox.BackColor = Color.Silver;
            kindBox.FlatStyle = FlatStyle.Flat;
            kindBox.DropDownStyle = ComboBoxStyle.DropDownList;
            kindBox.Items.AddRange(new object[] { StringTable.GetFormatName(43234), StringTable.GetFormatName(43258), StringTable.GetFormatName(43282) });
            Place(kindBox, 10, 71, 200);
            placeGroup.Controls.AddRange(new Control[] { folderRadio, groupRadio, newGroupRadio, placeBox, kindBox });

            foreach (Button button in new[] { okButton, cancelButton })
            {
                button.FlatStyle = FlatStyle.Flat;
                button.ForeColor = Color.FromArgb(224, 224, 224);
                button.UseVisualStyleBackColor = true;
            }
            okButton.Text = StringTable.GetFormatName(42920);
            Place(okButton, 254, 366, 75);
            cancelButton.Text = StringTable.GetFormatName(42946);
            Place(cancelButton, 335, 366, 75);

            // The fields the dialog's code reads and writes.
            statusLabelTarget = nameBox;
            pageTitle = titleBox;
            borderColor = addressBox;
            commentText = enabledBox;
            selectionColor = colsBox;
            pageBorderColor = rowsBox;
            renameEnabled = floatRadio;
            deleteEnabled = byteRadio;
            pendingFlagSource = wordRadio;
            longTypeOption = longRadio;
            enabledFlagSource = typeSignedBox;
            hashText = factorBox;
            ratioText = offsetBox;
            separatorText = precisionBox;
            cacheSizeText = signedBox;
            mimeTypeText = reciprocalBox;
            summaryLabelSource = minimumBox;
            fontText = maximumBox;
            disabledFlagSource = folderRadio;
            collapseControl = groupRadio;
            checkControl = newGroupRadio;
            createdLabel = placeBox;
            progressBar = kindBox;
            exportEnabled = okButton;
            importEnabled = cancelButton;
            backColor = typeGroup;
            foreColor = placeGroup;
            headerLabel = labels[0];
            statusLabel = labels[1];
            ownerLabel = labels[2];
            pathLabel = labels[3];
            modifiedLabel = labels[4];
            authorLabel = labels[5];
            versionLabel = labels[6];
            tagsText = labels[7];
            linkText = labels[8];
            keywordText = labels[9];

            folderRadio.CheckedChanged += ApplyEnabledState;
            groupRadio.CheckedChanged += ApplyVisibilityState;
            newGroupRadio.CheckedChanged += ApplyLockState;
            factorBox.TextChanged += OnScaleTextChanged;
            offsetBox.TextChanged += OnCacheNameChanged;
            signedBox.CheckedChanged += OnCacheModeChanged;
            reciprocalBox.CheckedChanged += OnCacheSizeChanged;
            placeBox.SelectedIndexChanged += ParseSeparatedValues;
            okButton.Click += OnOkClicked;
            cancelButton.Click += OnCancelClicked;
            Load += OnFormLoaded;

            AcceptButton = okButton;
            CancelButton = cancelButton;
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(64, 64, 64);
            ForeColor = Color.FromArgb(224, 224, 224);
            ClientSize = new Size(422, 400);
            Controls.AddRange(labels);
            Controls.AddRange(new Control[] { nameBox, titleBox, addressBox, enabledBox, colsBox, rowsBox, typeGroup, factorBox, offsetBox, precisionBox, signedBox, reciprocalBox, minimumBox, maximumBox, placeGroup, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)addressBox).EndInit();
            ((ISupportInitialize)colsBox).EndInit();
            ((ISupportInitialize)rowsBox).EndInit();
            typeGroup.ResumeLayout(false);
            placeGroup.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// A width of 0 or less leaves the control's own width, which auto-sized labels and check
        /// boxes rely on. Height is never set here.
        /// </summary>
        private static void Place(Control control, int x, int y, int width = 0)
        {
            control.Location = new Point(x, y);
            if (width > 0)
            {
                control.Width = width;
            }
        }

        /// <summary>
        /// The dialog names a map's value type by width and sign (SignedByte ... UnsignedLong,
        /// Float); the map stores a type that also says the byte order, and a separate signed
        /// flag.
        /// </summary>
        internal static DataTypeKind ToDialogKind(DataFormatAdapter format)
        {
            // The byte order is dropped. Both word orders map to SignedWord or UnsignedWord by the
            // signed flag, and both float orders map to Float whatever that flag says.
            switch (format.Type)
            {
                case DataTypeKind.Byte:
                    return format.Signed ? DataTypeKind.SignedByte : DataTypeKind.UnsignedByte;
                case DataTypeKind.WordLoHi:
                case DataTypeKind.WordHiLo:
                    return format.Signed ? DataTypeKind.SignedWord : DataTypeKind.UnsignedWord;
                case DataTypeKind.LongLoHi:
                case DataTypeKind.LongHiLo:
                    return format.Signed ? DataTypeKind.SignedLong : DataTypeKind.UnsignedLong;
                case DataTypeKind.FloatHiLo:
                case DataTypeKind.FloatLoHi:
                    return DataTypeKind.Float;
            }
            // Any other type comes back unchanged, so a type already in dialog form passes
            // through.
            return format.Type;
        }

        /// <summary>
        /// Writes the dialog's choice back as a type and a signed flag: the byte radio with or
        /// without the signed box (DeleteEnabled, DeleteDisabled), the word radio likewise
        /// (PendingEnabled, PendingDisabled), the long radio (Custom, keeping the signed flag the
        /// signed box set), else float (Standard). A new width keeps the map's byte order
        /// (low byte first or not).
        /// </summary>
        internal static void ApplyDialogKind(DataFormatAdapter format, DataTypeKind kind)
        {
            // This is read before the switch overwrites format.Type. A LongLoHi map set to a word
            // becomes WordLoHi. A Byte map has no order, so any wider choice becomes the HiLo
            // form.
            bool lowFirst = format.Type == DataTypeKind.WordLoHi || format.Type == DataTypeKind.LongLoHi || format.Type == DataTypeKind.FloatLoHi;
            switch (kind)
            {
                case DataTypeKind.DeleteEnabled:
                case DataTypeKind.SignedByte:
                    format.Type = DataTypeKind.Byte;
                    format.Signed = true;
                    break;
                case DataTypeKind.DeleteDisabled:
                case DataTypeKind.UnsignedByte:
                    format.Type = DataTypeKind.Byte;
                    format.Signed = false;
                    break;
                case DataTypeKind.PendingEnabled:
                case DataTypeKind.SignedWord:
                    format.Type = lowFirst ? DataTypeKind.WordLoHi : DataTypeKind.WordHiLo;
                    format.Signed = true;
                    break;
                case DataTypeKind.PendingDisabled:
                case DataTypeKind.UnsignedWord:
                    format.Type = lowFirst ? DataTypeKind.WordLoHi : DataTypeKind.WordHiLo;
                    format.Signed = false;
                    break;
                // Custom changes only the width and leaves Signed as it was; the two long kinds
                // set it.
                case DataTypeKind.Custom:
                case DataTypeKind.SignedLong:
                case DataTypeKind.UnsignedLong:
                    format.Type = lowFirst ? DataTypeKind.LongLoHi : DataTypeKind.LongHiLo;
                    if (kind != DataTypeKind.Custom)
                    {
                        format.Signed = kind == DataTypeKind.SignedLong;
                    }
                    break;
                // Float and any unlisted kind land here and leave Signed untouched.
                default:
                    format.Type = lowFirst ? DataTypeKind.FloatLoHi : DataTypeKind.FloatHiLo;
                    break;
            }
        }

        internal static object FormatValue(object a) => ((Lists3.IElement)a).GetTitle2();
        internal static void StoreOffsetValue(object a, double b) => ((MapRecordAdapter)a).SetOffset(b);
        internal static double GetNodeOffset(object a) => ((MapRecordAdapter)a).GetScale();
        internal static object FindNodeByName(object a, object b) => ((TreeSynchronizer)a).FindOrCreateNode((string)b);
        internal static object FindChildByName(object a, object b) => ((NodeCollection)a)[(string)b];
    }
}
