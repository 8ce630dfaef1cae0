/*
 * Declares the user's display name and a command about sign-in status.
 */
using System.Windows.Input;

namespace PrideRel.Core.Services
{
    public interface IUserProfileServices
    {
        string FullName { get; set; }

        ICommand DisplayUserNameStatusCommand { get; }
    }
}
