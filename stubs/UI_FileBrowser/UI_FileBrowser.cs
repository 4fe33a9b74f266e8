// Stand-in for the dev level loader's UI_FileBrowser (file picker): a choice made through OpenFile reaches openFileAction.
using System;
using UnityEngine;

namespace SugarFactory
{
    public class UI_FileBrowser : MonoBehaviour
    {
        /// <summary>Called with the chosen file's path.</summary>
        public Action<string> openFileAction;

        /// <summary>Host helper: the user picks <paramref name="path"/>.</summary>
        public void OpenFile(string path)
        {
            if (openFileAction != null) openFileAction(path);
        }
    }
}
