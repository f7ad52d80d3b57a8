/*
 * Async login, logout and token check, each returning an Outcome with LoginException as the error
 * type; login yields a UserEntity, the other two a string.
 */
using System.Threading.Tasks;
using Renrazo.Entities;
using Renrazo.Server.Error;
using Renrazo.Utilities;

namespace Renrazo.Server.Service
{
	public interface IAuthenticationService
	{
		Task<Outcome<UserEntity, LoginException>> Login(LoginEntity credentials);

		Task<Outcome<string, LoginException>> Logout();

		Task<Outcome<string, LoginException>> CheckToken();
	}
}
