/*
 * Logs in through the remote authentication service. On success it stores the returned user in the
 * session, saves the login entity and the user data to secure storage, and then notifies the
 * presenter. On error it forwards the error to the presenter.
 */
using System;
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Server.Error;
using Renrazo.Utilities;

namespace Renrazo.Logic.Login
{
	/// <summary>
	/// Interactor: client del servizio esterno e della cache locale
	/// Presenter -> Interactor
	/// </summary>
	public class LoginInteractor: ILoginInteractor
	{		
		private readonly ILoginOutputActionPresenter _presenter;
		

		public LoginInteractor(ILoginOutputActionPresenter presenter)
		{
			_presenter = presenter;			
		}

		/// <summary>
		/// As async void, callers cannot await this method, so the presenter callbacks are the only
		/// completion signal.
		/// </summary>
		public async void DoLogin(LoginEntity loginEntity)
		{
			Outcome<UserEntity, LoginException> outcome = await RemoteDataManager.Instance.AuthenticationService.Login(loginEntity);
			switch (outcome.Event)
			{
				case OutcomeEvents.success:
					SessionManager.Instance.User = outcome.Element;
					LocalSecureStorage.SetLoginData(loginEntity);
					LocalSecureStorage.SetUserData(outcome.Element);
					_presenter.ActionLoginCompleted();
					break;
				case OutcomeEvents.error:
					_presenter.ActionLoginCompleted(outcome.Error);
					break;
				// Any other outcome event returns without notifying the presenter.
				default:
					break;
			}

			
		}
	}
}
