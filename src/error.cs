using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Boogeyman
{
#region "Variable Types"

    class error
    {
        /// <summary>
        /// Holds the player that any message box or keyboard prompt is shown to.
        /// </summary>
        public PlayerIndex Player;  //Player Requesting A Message (Set To First Player To Join)
        public bool Requested;      //Request to Show A MessageBox.
        public bool Show;           //Boolean if the Messagebox is currently being shown
        /// <summary>
        /// Stays set once a message has been shown, so the same warning is not repeated.
        /// </summary>
        public bool Warned;         //Boolean if the Message has already been shown for the current generation (Actived/Showed Only Once)
        public bool No_Load;        //If the game can not load all assets, we skip trying to load high scores or anything else that might not exist
        /// <summary>
        /// Holds the pending async call until it is ended. It is shared between message boxes and
        /// keyboard input, so only one of them can be open at a time.
        /// </summary>
        public IAsyncResult Result; //the result of a messagebox or keyborad input

        public string Title;        //Title of message
        public string Text;         //Message to Show
        public List<string> Buttons;//Actions Allowed in Message
        public MessageBoxIcon Alert;//What Icon to Show
    }

#endregion
}
