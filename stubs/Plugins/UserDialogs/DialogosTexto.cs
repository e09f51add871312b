// Stand-in for Acr.UserDialogs' Android dialogs: a progress dialog prints its title when it opens.
using System;

namespace Acr.UserDialogs
{
    internal sealed class DialogosTexto : IUserDialogs, IDisposable
    {
        public IDisposable Loading(string title)
        {
            Console.WriteLine("[progress] " + title);
            return this;
        }

        public void Dispose()
        {
        }
    }
}
