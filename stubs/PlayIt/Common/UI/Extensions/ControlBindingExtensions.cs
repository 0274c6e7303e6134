// Stand-in for the PlayIt framework: binding control properties to model properties.
using System;
using System.Drawing;
using System.Windows.Forms;
using PlayIt.Changeable;
using PlayIt.Common.UI.Models;
using PlayIt.Common.Utils.Extensions;

namespace PlayIt.Common.UI.Extensions
{
	/// <summary>
	/// Each Set…Property applies the value now and again on every change; a change made on
	/// another thread reaches the control on its UI thread.
	/// </summary>
	public static class ControlBindingExtensions
	{
		public static void SetVisibleProperty(this Control control, ChangeableProperty<bool> property)
		{
			_Bind(control, property, v => control.Visible = v);
		}

		public static void SetTextProperty(this Control control, ChangeableProperty<string> property)
		{
			_Bind(control, property, v => control.Text = v);
		}

		public static void SetForeColorProperty(this Control control, ChangeableProperty<Color> property)
		{
			_Bind(control, property, v => control.ForeColor = v);
		}

		public static void SetImageProperty(this PictureBox pictureBox, ChangeableProperty<Image> property)
		{
			_Bind(pictureBox, property, v => pictureBox.Image = v);
		}

		public static void SetHeightProperty(this Control control, ChangeableProperty<int> property)
		{
			_Bind(control, property, v => control.Height = v);
		}

		public static void SetEnabledProperty(this Control control, ChangeableProperty<bool> property)
		{
			_Bind(control, property, v => control.Enabled = v);
		}

		/// <summary>Runs the action on each click of the control.</summary>
		public static void SetClick(this Control control, Action action)
		{
			control.Click += (sender, args) => action();
		}

		/// <summary>Two-way: typing sets Text, Text sets the box; ReadOnly follows; key presses go to PressKey.</summary>
		public static void BindModel(this TextBoxBase textBox, TextBoxModel model)
		{
			_Bind(textBox, model.Text, v =>
			{
				if (textBox.Text != (v ?? ""))
					textBox.Text = v;
			});
			_Bind(textBox, model.ReadOnly, v => textBox.ReadOnly = v);
			textBox.TextChanged += (sender, args) => model.Text.Value = textBox.Text;
			textBox.KeyPress += (sender, args) => model.PressKey(args);
		}

		/// <summary>Two-way: lists Describe(item) for each object and keeps the selected index in step; Enabled follows.</summary>
		public static void BindModel<T>(this ComboBox comboBox, ComboBoxModel<T> model)
		{
			var filling = false;
			void fill()
			{
				filling = true;
				comboBox.BeginUpdate();
				comboBox.Items.Clear();
				foreach (var item in model.Objects)
					comboBox.Items.Add(model.Describe(item));
				comboBox.EndUpdate();
				comboBox.SelectedIndex = model.SelectedIndex;
				filling = false;
			}
			void select()
			{
				if (!filling && comboBox.SelectedIndex != model.SelectedIndex)
					comboBox.SelectedIndex = model.SelectedIndex;
			}

			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			fill();
			model.ObjectsChanged += (sender, args) => comboBox.OnUiThread(fill);
			model.SelectionChanged += (sender, args) => comboBox.OnUiThread(select);
			comboBox.SelectedIndexChanged += (sender, args) =>
			{
				if (!filling)
					model.SelectedIndex = comboBox.SelectedIndex;
			};
			comboBox.SetEnabledProperty(model.Enabled);
		}

		private static void _Bind<T>(Control control, ChangeableProperty<T> property, Action<T> apply)
		{
			apply(property.Value);
			property.Changed += (sender, args) => control.OnUiThread(() => apply(property.Value));
		}
	}
}
