// Stand-in for the PlayIt framework: a control (or form) that shows a model.
namespace PlayIt.Common.UI
{
	public interface IModelledControl<TModel>
	{
		/// <summary>Binds the control to the model; called once, after construction.</summary>
		void SetModel(TModel model);
	}
}
