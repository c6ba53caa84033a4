/*
 * Service contract for social logins that report through callbacks: two providers return two
 * strings on success, two return one, and each takes a failure callback.
 */
using GALVEFEN.MobileFramework.Services;
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public interface ISocialLoginService : IService
    {
        void FacebookLogin(Action<string, string> authComplete, Action authFailed);
        void GoogleLogin(Action<string, string> authComplete, Action authFailed);
        void TwitterLogin(Action<string> authComplete, Action authFailed);
        void YahooLogin(Action<string> authComplete, Action authFailed);
    }
}
