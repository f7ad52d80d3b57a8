using Renrazo.Entities;

namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login Data Presenter Interface
	/// </summary>
	public interface ILoginDataPresenter
	{
		/// <summary>
		/// Getter only: callers can change fields of LoginData but cannot replace it.
		/// </summary>
		LoginEntity LoginData { get; }
	}
}
