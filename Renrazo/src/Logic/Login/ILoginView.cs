using Renrazo.Logic.Login;

namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login View Interface
	/// </summary>
	public interface ILoginView
	{
		/// <summary>
		/// Exposes the concrete LoginContentPage rather than the base Page type.
		/// </summary>
		LoginContentPage CurrentPage { get; }
	}
}
