/*
 * Sends the account forms to the backend's api/Accounts endpoints. A successful login stores the
 * returned token in local storage under TokenAuthenticationStateProvider.TokenKey and then tells
 * that provider the user changed; logout removes the key and tells it again. Register,
 * forgot-password and reset-password only post their form and return the answer.
 */
using System.Net.Http.Json;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using PeltaLin.Client.Auth;
using PeltaLin.Client.Helper;
using PeltaLin.UserIdentity;

namespace TaltaZa.Client.Areas.Accounts
{
    /// <summary>
    /// Calls the sign-in service; the token of a sign-in is kept where the
    /// AuthenticationStateProvider reads it.
    /// </summary>
    public class AuthService : IAuthService
    {
        private readonly HttpClientHelper _httpClientHelper;
        private readonly ILocalStorageService _localStorage;
        private readonly AuthenticationStateProvider _authenticationStateProvider;

        /// <summary>
        /// All three come from scoped registrations in Program, which registers
        /// TokenAuthenticationStateProvider as the AuthenticationStateProvider.
        /// </summary>
        public AuthService(HttpClientHelper httpClientHelper, ILocalStorageService localStorage, AuthenticationStateProvider authenticationStateProvider)
        {
            _httpClientHelper = httpClientHelper;
            _localStorage = localStorage;
            _authenticationStateProvider = authenticationStateProvider;
        }

        public async Task<ShopLoginResult> Login(ShopLoginModel loginModel)
        {
            // A refused login still returns its result, since Post reads the body without checking
            // the status; the token is stored only when Successful is true.
            var result = await Post<ShopLoginResult>("api/Accounts/Login", loginModel);
            if (result.Successful)
                await Login(result.Token);
            return result;
        }

        /// <summary>
        /// Takes a token that has already been issued; the other Login overload calls it only after
        /// a successful sign-in.
        /// </summary>
        public async Task Login(string token)
        {
            // The token is stored before the notice, so the provider finds the new token when it
            // reads local storage again.
            await _localStorage.SetItemAsStringAsync(TokenAuthenticationStateProvider.TokenKey, token);
            ((TokenAuthenticationStateProvider)_authenticationStateProvider).NotifyUserChanged();
        }

        public async Task Logout()
        {
            // Removes the token first, so the provider that is told next reads no token.
            await _localStorage.RemoveItemAsync(TokenAuthenticationStateProvider.TokenKey);
            ((TokenAuthenticationStateProvider)_authenticationStateProvider).NotifyUserChanged();
        }

        /// <summary>
        /// These three share ShopRegisterResult as their answer type.
        /// </summary>
        public Task<ShopRegisterResult> Register(ShopRegisterModel registerModel) =>
            Post<ShopRegisterResult>("api/Accounts/Register", registerModel);

        public Task<ShopRegisterResult> ForgotPassword(ShopForgotPasswordModel forgotPasswordModel) =>
            Post<ShopRegisterResult>("api/Accounts/ForgotPassword", forgotPasswordModel);

        public Task<ShopRegisterResult> ResetPassword(ShopResetPasswordModel resetPasswordModel) =>
            Post<ShopRegisterResult>("api/Accounts/ResetPassword", resetPasswordModel);

        /// <summary>
        /// The service answers a refusal with an error status and the result in the body.
        /// </summary>
        private async Task<T> Post<T>(string uri, object model)
        {
            // The status code is not checked; the body is read whatever it is.
            var response = await _httpClientHelper.GetClient().PostAsJsonAsync(uri, model);
            return await response.Content.ReadFromJsonAsync<T>();
        }
    }
}
