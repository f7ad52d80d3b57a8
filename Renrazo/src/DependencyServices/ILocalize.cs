/*
 * Reads and sets the current CultureInfo, leaving how it is applied to each implementation.
 */
using System.Globalization;
	
namespace Renrazo.DependencyServices
{
	public interface ILocalize
	{
		CultureInfo GetCurrentCultureInfo();
		void SetLocale(CultureInfo ci);
	}
}
