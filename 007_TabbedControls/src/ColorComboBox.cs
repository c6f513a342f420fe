using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TabbedControls
{
	/// <summary>
	/// Class that adds all the views colors to the combo box and draws it appropriately
	/// </summary>
	public class ColorComboBox : ComboBox
	{
		/// <summary>
		/// Items are owner-drawn at a fixed height, so each is painted by the DrawItem handler, and
		/// the list is filled with every KnownColor on construction.
		/// </summary>
		public ColorComboBox() : base()
		{
			// DropDownList keeps the text uneditable, so the selection is always one of the colour
			// items.
			DropDownStyle = ComboBoxStyle.DropDownList;
			DrawMode = DrawMode.OwnerDrawFixed ;
			MeasureItem += new MeasureItemEventHandler(ColorComboBox_MeasureItem) ;
			DrawItem += new DrawItemEventHandler(ColorComboBox_DrawItem) ;
			AddAllColors() ;
			return ;
		}

		/// <summary>
		/// Paints the swatch in the left quarter of the row and the colour's name from the left
		/// third onward; for a 200-pixel row the swatch is 46 wide and the text starts at 66.
		/// </summary>
		void ColorComboBox_DrawItem(object sender, DrawItemEventArgs e) 
		{
			// Only apply to our data items to prevent others' requests interfering with us
			if((e.Index >= 0 ? Items[e.Index] as ColorItem : null) == null)
			{
				return ;
			}
						
			// Set the focus and selected items
			Color clrSelected = Color.White;
			// The guard above already rejected negative indexes and non-ColorItem entries, so
			// citem is non-null from here on.
			ColorItem citem = null ;
			if(e.Index >= 0)
			{
				citem = Items[e.Index] as ColorItem;
			}
			// clr.Name gives the KnownColor's name because the colour comes from
			// Color.FromKnownColor.
			Color clr = (citem == null ? Color.Black : citem.GetColor());
			// Fill in our color rect
			using(SolidBrush backSolid   = new SolidBrush((e.State & DrawItemState.Selected) == DrawItemState.Selected ? clrSelected : this.BackColor))
			{
				using(SolidBrush colorSolid  = new SolidBrush(clr))
				{
					using(SolidBrush foreSolid   = new SolidBrush(Color.Black))
					{
						// Fill background
						e.Graphics.FillRectangle(backSolid, e.Bounds) ;
						// Fill the color rect
						Rectangle bounds = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Width / 4 - 4, e.Bounds.Height - 4) ;
						e.Graphics.FillRectangle(colorSolid, bounds) ;
						// Do the text
						bounds = new Rectangle(e.Bounds.Width / 3,   e.Bounds.Top + 2, e.Bounds.Width * 3 / 4, e.Bounds.Height - 4) ;
						using(StringFormat sf = new StringFormat())
						{
							sf.Alignment |= StringAlignment.Near ;
							sf.LineAlignment |= StringAlignment.Center ;
							e.Graphics.DrawString(clr.Name,   Font,   foreSolid,   bounds,  sf);
						}
						// Finish up
						e.DrawFocusRectangle() ;
						return ;
					}
				}
			}
		}

		/// <summary>
		/// Only raised for owner-drawn variable modes; with OwnerDrawFixed the item height comes
		/// from ItemHeight instead.
		/// </summary>
		void ColorComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// Assign sizes
			e.ItemHeight = Height - 4 ;
			e.ItemWidth  = Width - 4;
		}
		/// <summary>
		/// Returns false and leaves the selection unchanged when the colour is not in the list; the
		/// cast in the loop throws if any item is not a ColorItem.
		/// </summary>
		public bool SetSelectedColor(KnownColor kclr)
		{
			// Set the color in the items
			foreach (ColorItem ci in Items)
			{
				if (ci.KnownColor == kclr)
				{
					SelectedItem = ci ;
					return true ;
				}
			}
			return false ;
		}
		/// <summary>
		/// Black is returned when nothing is selected, so callers cannot tell an empty selection
		/// from a chosen Black.
		/// </summary>
		public KnownColor GetSelectedColor()
		{
			if (SelectedItem != null)
				return ((ColorItem)SelectedItem).KnownColor;

			return KnownColor.Black ;
		}
		/// <summary>
		/// Duplicates are refused, so each KnownColor appears at most once; new items go to the
		/// end, outside the alphabetical order AddAllColors builds.
		/// </summary>
		public bool AddItem(KnownColor kclr)
		{
			// Check to see if it's already present
			if (IsColorPresent(kclr))
			{
				return false ;
			}

			// Add it
			ColorItem ci = new ColorItem(kclr);
			Items.Add(ci);
			Invalidate();
			return true;
		}
		public bool IsColorPresent(KnownColor kclr)
		{
			// Check to see if it's already present
			foreach(object oItem in Items)
			{
				ColorItem ci = oItem as ColorItem;
				if(ci != null)
				{
					if(ci.KnownColor == kclr)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Replaces the whole list with every KnownColor sorted case-insensitively by name and
		/// selects the first one; BeginUpdate/EndUpdate stop a redraw per item.
		/// </summary>
		public void AddAllColors()
		{
			// Freeze me
			BeginUpdate();
			// Load up the colors in our control
			System.Collections.Generic.List<ColorItem> ltColors = new List<ColorItem>() ;
			KnownColor[] kclrs = (KnownColor[] )System.Enum.GetValues(typeof(KnownColor));
			foreach(KnownColor clrHere in kclrs)
			{
				ColorItem ci = new ColorItem(clrHere) ;
				ltColors.Add(ci) ;
			}
			// Sort it
			ltColors.Sort();

			Items.Clear();
			foreach(ColorItem ci in ltColors)
			{
				Items.Add(ci);
			}
			// select 1st item
			SelectedIndex = 0;
			EndUpdate() ;
		}
	}
	/// <summary>
	/// Orders by the case-insensitive colour name, which is what the List.Sort in AddAllColors
	/// relies on.
	/// </summary>
	public class ColorItem : System.IComparable<ColorItem>
	{
		public KnownColor KnownColor { get; set;}
		public ColorItem(KnownColor kclr)
		{
			KnownColor = kclr ;
		}
		public Color GetColor()
		{
			return Color.FromKnownColor(KnownColor );
		}
		public override string ToString()
		{
			return KnownColor.ToString() ;
		}
		int System.IComparable<ColorItem>.CompareTo(ColorItem other) 
		{
			return string.Compare(this.ToString() , other.ToString(), true) ;
		}
	}
}
