using Renrazo.Entities;

namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login Interactor Interface
	/// </summary>
	public interface ILoginInteractor
	{
		/// <summary>
		/// Returns nothing; the result arrives through ActionLoginCompleted on the output
		/// presenter.
		/// </summary>
		void DoLogin(LoginEntity loginEntity);
	}
}
