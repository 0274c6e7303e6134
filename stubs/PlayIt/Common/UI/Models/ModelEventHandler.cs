// Stand-in for the PlayIt framework: events asking the UI to show a model in a control of its own.
using System;
using System.Windows.Forms;
using PlayIt.Common.UI.ModelControlData;

namespace PlayIt.Common.UI.Models
{
	public delegate void ModelEventHandler<TModel>(object sender, ModelEventArgs<TModel> args);

	public static class ModelEventHandler
	{
		/// <summary>
		/// A handler that, per event, creates the form, gives it the event's model and shows it
		/// modally on the UI thread, disposing it afterwards.
		/// </summary>
		public static ModelEventHandler<TModel> ForDialog<TModel>(Func<IModelledControl<TModel>> create)
		{
			return (sender, args) =>
			{
				void show()
				{
					var control = create();
					control.SetModel(args.Model);
					using (var form = (Form)control)
						form.ShowDialog();
				}

				var owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
				if (owner != null && owner.InvokeRequired)
					owner.Invoke((Action)show);
				else
					show();
			};
		}

		/// <summary>Wraps the model for Fire.</summary>
		public static ModelEventArgs<TModel> Args<TModel>(this TModel model) where TModel : class
		{
			return new ModelEventArgs<TModel>(model);
		}

		public static void Fire<TModel>(this ModelEventHandler<TModel> handler, object sender, ModelEventArgs<TModel> args)
		{
			handler?.Invoke(sender, args);
		}
	}
}
