// Stand-in for the PlayIt framework: the model handed to the control that is to show it.
using System;

namespace PlayIt.Common.UI.ModelControlData
{
	public class ModelEventArgs<TModel> : EventArgs
	{
		public ModelEventArgs(TModel model)
		{
			Model = model;
		}

		public TModel Model { get; }
	}
}
