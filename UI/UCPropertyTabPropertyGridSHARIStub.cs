/*
 * Builds the property-grid entries for a selection of SHARI elements. SetItems first lets the base
 * class take the elements, then creates an editable load value and load name plus five location
 * entries (two grid-name pairs and a length) whose edits are discarded, each reading and writing
 * through the base helpers by attribute name. The parameterless OnPropertyChanged then raises a
 * notification for all seven properties so the grid picks up the new objects.
 */
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UI
{
	/// <summary>
	/// The grid shows categories in ascending order of the number: 基本, 荷重, 位置座標, 機能.
	/// </summary>
	[Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("基本", 1)]
	[Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("荷重", 11)]
	[Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("位置座標", 98)]
	[Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("機能", 99)]
	public class UCPropertyTabPropertyGridSHARIStub : UCPropertyTabPropertyGridBase<CadYousoSHARI, SecSHARI.Item>
	{
		public PropertyItemRealReal 荷重 { get; set; }

		public PropertyItemString 荷重名称 { get; set; }

		public PropertyItemString xIdx1 { get; set; }

		public PropertyItemString yIdx1 { get; set; }

		public PropertyItemString xIdx2 { get; set; }

		public PropertyItemString yIdx2 { get; set; }

		public PropertyItemString Length { get; set; }

		public UCPropertyTabPropertyGridSHARIStub()
		{

		}

		public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoSHARI> items)
		{
			// When the base accepts no elements, this returns 0 before creating anything, so the
			// property items keep their previous objects (null before the first successful call).
			if (base.SetItems(cadYousoDB, items) < 1) { return 0; }

			// The 0.## format shows at most two decimals and drops trailing zeros, so 12.50 is
			// shown as 12.5; entries are limited to ±1e9.
			this.荷重 = new PropertyItemRealReal("荷重")
			{
				strFormat = "0.##",
				DigitsUI = 2,
				RoundModeUI = MidpointRounding.AwayFromZero,

				MinValue = -1e9,
				MaxValue = 1e9,
				GetObjectValue = () => this.GetValue<double>("荷重"),
				SetObjectValue = val => this.SetValue<double>(val, "荷重"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			this.荷重名称 = new PropertyItemString("荷重名称")
			{
				GetObjectValue = () => this.GetValueString("荷重名称"),
				SetObjectValue = val => this.SetValueString(val, "荷重名称"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			// The four grid-name entries and Length only display values: their setters ignore
			// input, so edits made in the grid are never stored.
			this.xIdx1 = new PropertyItemString("GridNameX1")
			{
				GetObjectValue = () => this.GetValueString("GridNameX1"),
				SetObjectValue = val => { }, // nothing
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			this.yIdx1 = new PropertyItemString("GridNameY1")
			{
				GetObjectValue = () => this.GetValueString("GridNameY1"),
				SetObjectValue = val => { }, // nothing
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			this.xIdx2 = new PropertyItemString("GridNameX2")
			{
				GetObjectValue = () => this.GetValueString("GridNameX2"),
				SetObjectValue = val => { }, // nothing
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			this.yIdx2 = new PropertyItemString("GridNameY2")
			{
				GetObjectValue = () => this.GetValueString("GridNameY2"),
				SetObjectValue = val => { }, // nothing
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			this.Length = new PropertyItemString("Length")
			{
				GetObjectValue = () => this.GetValueString("Length"),
				SetObjectValue = val => { }, // nothing
				IsModeInput = () => this.IsModeInput,
				PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
			};

			// Raised only after every item has been assigned, so each binding sees the new object
			// rather than the old one.
			this.OnPropertyChanged();


			// The count comes from Items, which the base SetItems filled.
			return this.Items.Count;
		}

		/// <summary>
		/// The names raised here must match the property names exactly, or the bound grid rows will
		/// not refresh.
		/// </summary>
		public override void OnPropertyChanged()
		{
			this.OnPropertyChanged("xIdx1");
			this.OnPropertyChanged("yIdx1");
			//X2対応
			this.OnPropertyChanged("xIdx2");
			//Y2対応
			this.OnPropertyChanged("yIdx2");
			//Length対応
			this.OnPropertyChanged("Length");

			this.OnPropertyChanged("荷重");
			this.OnPropertyChanged("荷重名称");
		}
	}
}
