/*
 * Declares the account operations that pages use through injection; the reset page passes its
 * model to ResetPassword and reads Successful and Error from the result.
 */
using PeltaLin.UserIdentity;
using System.Threading.Tasks;

namespace TaltaZa.Client.Areas.Accounts
{
    public interface IAuthService
    {
        Task<ShopLoginResult> Login(ShopLoginModel loginModel);

        Task Logout();

        Task<ShopRegisterResult> Register(ShopRegisterModel registerModel);

        Task Login(string token);

        Task<ShopRegisterResult> ForgotPassword(ShopForgotPasswordModel forgotPasswordModel);

        Task<ShopRegisterResult> ResetPassword(ShopResetPasswordModel resetPasswordModel);


    }
}
