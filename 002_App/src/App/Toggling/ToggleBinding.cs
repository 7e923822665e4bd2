/*
 * Keeps a DataFormatAdapter model and a set of edit controls in step in both directions: two check
 * groups for the signed and reciprocal flags, three text groups for factor, offset and precision,
 * and a RelaySwitch for the format type. The constructor builds the groups and hooks their
 * handlers, ApplyModel pushes a model's values into the controls, and each handler writes one
 * edited value back into the model and raises ObjectChanged. A model must be in place, through
 * AttachTo or ApplyModel, before SetController, and SetController must run before Enabled is set
 * or ApplyModel is called, since both use the controller.
 */
using App.Toggling;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security;
using App.Controls;
using Controls.Checkable;
using App.Delegates;
using App.Graphing.Formatting;
using Automation.Switching;
using ControlGroups;
using CacheMode;
using Localization3;
using LinkedTextControls;

namespace App.Toggling
{
	public class ToggleBinding : Controllers.IController<DataFormatAdapter>
	{
		/// <summary>
		/// Held as object and cast to DataFormatAdapter at each use; it stays null until AttachTo,
		/// ApplyModel or Controlled assigns it.
		/// </summary>
		private object model;
		private bool enabled;
		private RelaySwitch controller;
		/// <summary>
		/// Backing delegate for ObjectChanged; every raise passes this binding as sender and null
		/// event args.
		/// </summary>
		private EventHandler changed;
		private ControlGroup amountLabel;
		private ControlGroup totalLabel;
		private ControlGroup codeLabel;

		public ToggleBinding()
		{
			Signed = new CheckGroup();
			Signed.Action += new SenderEventHandler<ICheckable>(OnSignedChanged);
			Reciprocal = new CheckGroup();
			Reciprocal.Action += new SenderEventHandler<ICheckable>(OnReciprocalChanged);
			SetAmountLabel(new ControlGroup());
			GetAmountLabel().Action += new SenderEventHandler<TextChangedArgs>(OnFactorChanged);
			SetTotalLabel(new ControlGroup());
			GetTotalLabel().Action += new SenderEventHandler<TextChangedArgs>(OnOffsetChanged);
			SetCodeLabel(new ControlGroup());
			GetCodeLabel().Action += new SenderEventHandler<TextChangedArgs>(OnPrecisionChanged);
		}

		/// <summary>
		/// The setter applies the flag to the controller, both check groups and all three text
		/// groups, so it throws if no controller has been set.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				GetController().Enabled = value;
				Signed.SetEnabled(value);
				GetAmountLabel().SetAllEnabled(value);
				GetTotalLabel().SetAllEnabled(value);
				Reciprocal.SetEnabled(value);
				GetCodeLabel().SetAllEnabled(value);
			}
		}

		public CheckGroup Signed { get; private set; }

		public CheckGroup Reciprocal { get; private set; }

		public void AttachTo(DataFormatAdapter owner)
		{
			model = owner;
		}

		/// <summary>
		/// Creates and keeps an empty DataFormatAdapter when no model is held, so later handlers
		/// write into that instance.
		/// </summary>
		public DataFormatAdapter Controlled
		{
			get
			{
				object obj = model;
				if (obj == null)
				{
					model = new DataFormatAdapter();
				}
				return (DataFormatAdapter)model;
			}
		}

		public RelaySwitch GetController()
		{
			return controller;
		}

		public void SetController(RelaySwitch relay)
		{
			controller = relay;
			// Casts the current model without a null check, so a model must already be attached.
			controller.AttachTo(((DataFormatAdapter)model).Type);
			controller.ObjectChanged += new EventHandler(OnControllerChanged);
		}

		public ControlGroup GetAmountLabel()
		{
			return amountLabel;
		}

		private void SetAmountLabel(ControlGroup group)
		{
			amountLabel = group;
		}

		public ControlGroup GetTotalLabel()
		{
			return totalLabel;
		}

		private void SetTotalLabel(ControlGroup group)
		{
			totalLabel = group;
		}

		public ControlGroup GetCodeLabel()
		{
			return codeLabel;
		}

		private void SetCodeLabel(ControlGroup group)
		{
			codeLabel = group;
		}

		public void ApplyModel(DataFormatAdapter format)
		{
			model = format;
			Signed.SetChecked(format.Signed);
			Reciprocal.SetChecked(format.Reciprocal);
			// The factor and offset are formatted through localized format strings, while
			// precision uses its plain ToString.
			GetAmountLabel().Text = string.Format(StringTable.GetFormatName(23194), format.Factor);
			GetTotalLabel().Text = string.Format(StringTable.GetFormatName(23224), format.Offset);
			GetCodeLabel().Text = format.Precision.ToString();
			GetController().ApplyMode(format.Type);
		}

		private void OnControllerChanged(object sender, EventArgs e)
		{
			((DataFormatAdapter)model).Type = controller.Controlled;
			if (changed != null)
			{
				changed(this, null);
			}
		}

		private void OnPrecisionChanged(TextChangedArgs args)
		{
			try
			{
				((DataFormatAdapter)model).Precision = byte.Parse(args.Text);
				if (changed != null)
				{
					changed(this, null);
				}
			}
			catch (Exception)
			{
				((DataFormatAdapter)model).Precision = 0;
			}
		}

		private void OnOffsetChanged(TextChangedArgs args)
		{
			try
			{
				((DataFormatAdapter)model).Offset = double.Parse(args.Text);
				if (changed != null)
				{
					changed(this, null);
				}
			}
			catch (Exception)
			{
				((DataFormatAdapter)model).Offset = 0d;
			}
		}

		private void OnFactorChanged(TextChangedArgs args)
		{
			try
			{
				((DataFormatAdapter)model).Factor = double.Parse(args.Text);
				if (changed != null)
				{
					changed(this, null);
				}
			}
			catch (Exception)
			{
				((DataFormatAdapter)model).Factor = 1d;
			}
		}

		private void OnReciprocalChanged(ICheckable item)
		{
			((DataFormatAdapter)model).Reciprocal = item.Checked;
			if (changed != null)
			{
				changed(this, null);
			}
		}

		private void OnSignedChanged(ICheckable item)
		{
			((DataFormatAdapter)model).Signed = item.Checked;
			if (changed != null)
			{
				changed(this, null);
			}
		}

		public event EventHandler ObjectChanged
		{
		    add { changed += value; }
		    remove { changed -= value; }
		}
	}
}
