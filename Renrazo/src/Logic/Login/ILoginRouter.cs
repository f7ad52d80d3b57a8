namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Login Router Interface
	/// </summary>
	public interface ILoginRouter
	{
		/// <summary>
		/// The only navigation the login screen's router offers.
		/// </summary>
		void GoToHomePage();
	}
}
