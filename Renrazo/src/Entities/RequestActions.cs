/*
 * String constants naming request actions, so callers share one spelling of each value instead of
 * repeating literals.
 */
namespace Renrazo.Entities
{
	public static class RequestActions
	{
		public const string GetParameter = "getParameter";
		public const string LoginUser = "loginUser";
		public const string GetContent = "getContent";
	}
}
