/*
 * Resolves a file name against the personal folder, and the assembly attribute registers this
 * class with DependencyService as the IFileDataBaseHelper implementation.
 */
using System;
using System.IO;
using Xamarin.Forms;
using torreTo.Droid.Helpers;

[assembly: Dependency(typeof(FileDataBaseHelper))]
namespace torreTo.Droid.Helpers
{
    public class FileDataBaseHelper : IFileDataBaseHelper
    {
        public string GetLocalFilePath(string filename)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
        }
    }
}
