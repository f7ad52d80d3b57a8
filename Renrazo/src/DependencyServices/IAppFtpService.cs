/*
 * Asynchronously uploads a named byte array using the settings in FtpData, returning an Outcome
 * typed over FtpStates and FtpException.
 */
using System.Threading.Tasks;
using Renrazo.Server.Error;
using Renrazo.Server.Service;
using Renrazo.Utilities;

namespace Renrazo.DependencyServices
{
	public interface IAppFtpService
	{
		Task<Outcome<FtpStates, FtpException>> SendFileViaFtp(FtpData data, string fileName, byte[] file);
	}
}
