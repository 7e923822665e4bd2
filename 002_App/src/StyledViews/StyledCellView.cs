/*
 * A cell view whose value is a styled item; while preparing the view it sets the item's style from
 * whether the cell's range contains the grid position, the anchor position or the host's cursor
 * position.
 */
using System;
using CellAddressing;
using CellHosting;
using Styles2;

namespace StyledViews
{
	/// <summary>
	/// Представление документа.
	/// </summary>
	[Serializable]
	public partial class StyledCellView : LabelElement
	{                           
		public static readonly object Prototype = new StyledCellView();
		
		/// <summary>
		/// Конструктор копирования.
		/// </summary>
		public override object Clone()
		{
			// Goes through the copy constructor, which hands this instance to the base
			// constructor.
			return new StyledCellView(this);
		}
		
		public App.Styling.IStyledItem GetElement()
		{
			return (App.Styling.IStyledItem)GetValue();
		}
		public void SetElement(App.Styling.IStyledItem a)
		{
			SetValue(a);
		}

		/// <summary>
		/// Подсвечивает.
		/// </summary>
		protected override void PrepareView(CellEvents.CellReference a)
		{
			RangeModel.TextRange ops;
			
			bool flag;
			
			base.PrepareView(a);
			
			ops = a.GetCellRange();
			
			// The checks run in priority order: grid position gives Pressed, else anchor gives
			// Checked, else host cursor gives Hot, else Normal; a range holding both position and
			// anchor shows Pressed.
			flag = !ops.ContainsPosition(a.Grid.Position);
			
			if(flag)
			{
				ops = a.GetCellRange();

				flag = !ops.ContainsPosition(a.Grid.AnchorPosition);

				if(flag)
				{
					ops = a.GetCellRange();

					flag = !ops.ContainsPosition(((CellHost)a.Grid.Source).GetCursorPosition());

					if(flag)
					{
						GetElement().Style = ButtonState2.Normal;
					}
					else
					{
						GetElement().Style = ButtonState2.Hot;
					}
				}
				else
				{
					GetElement().Style = ButtonState2.Checked;
				}
			}
			else
			{
				GetElement().Style = ButtonState2.Pressed;
			}

		}

		public StyledCellView()
		{
		}

		public StyledCellView(StyledCellView other) : base(other)
		{

		}
	}
}
