// Stand-in for Acr.UserDialogs.IUserDialogs: the dialogs the app opens.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        /// <summary>Shows a progress dialog until the result is disposed.</summary>
        IDisposable Loading(string title);
    }
}
