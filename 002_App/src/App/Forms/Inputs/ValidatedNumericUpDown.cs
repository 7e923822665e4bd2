namespace App.Forms.Inputs
{
    /// <summary>
    ///     A <see cref="NumericUpDown" /> implementation that parses its edit text
    ///     into its value once validated.
    /// </summary>
    public partial class ValidatedNumericUpDown : System.Windows.Forms.NumericUpDown
    {
        #region Fields

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValidatedNumericUpDown" /> class. 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValidatedNumericUpDown()
        {
            // Called before InitializeComponent so initialization has already run when the
            // designer components are built.
            ResetState();
            this.components = null;
            InitializeBase(this);
            this.InitializeComponent();
            // Set after InitializeComponent so the designer setup cannot leave the control in a
            // non-user-edit state.
            this.UserEdit = true;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     True if managed resources should be disposed; otherwise, false.
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only on an explicit Dispose; the finalizer
            // path skips them because they may already be collected.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Raises the <see cref="Control.Validated" /> event.
        /// </summary>
        /// <param name="e">
        /// An <see cref="EventArgs" /> that contains the event data.
        ///     </param>
        protected override void OnValidated(System.EventArgs e)
        {
            // The base Validated handlers run before the text is parsed, so they still see the
            // value from before this parse.
            base.OnValidated(e);
            // Parsing here commits typed text to Value when focus leaves after validation, without
            // waiting for the user to press Enter.
            this.ParseEditText();
        }

        #endregion

        #region

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResetState()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
        #endregion
        internal static void InitializeBase(object a) { }
    }
}
