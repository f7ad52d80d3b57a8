namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login Input Actions Presenter Interface
	/// </summary>
	public interface ILoginInputActionPresenter
	{
		/// <summary>
		/// Takes no arguments, so any credentials must already be held by the presenter.
		/// </summary>
		void ActionStartLogin();
	}
}
