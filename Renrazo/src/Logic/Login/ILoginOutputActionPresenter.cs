using System;

namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login Output Actions Presenter Interface
	/// </summary>
	public interface ILoginOutputActionPresenter
	{
		/// <summary>
		/// Success carries no data; the failure overload takes the Exception.
		/// </summary>
		void ActionLoginCompleted();
		void ActionLoginCompleted(Exception e);
	}
}
