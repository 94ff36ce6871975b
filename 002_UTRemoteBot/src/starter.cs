using System;

namespace UTRemoteBot
{
    public class Starter
    {

        #region Main method - Runs the code

        [STAThread]
        public static void Main()
        {
            RemoteUserBot myBot = new RemoteUserBot(
                            "UserBot",                  // Bot Name
                            BotSkin.MakuHuman,          // Bot body model
                            BotColour.White,            // Bot Body colour
                            "classroom.example");        // PC to connect to
            Console.WriteLine(" (Press Enter To Disconnect)\n");
            // Blocks until Enter is pressed, so the bot stays up until the user asks to
            // disconnect.
            Console.Read();
            myBot.DisconnectFromServer();
            Console.Read();
        }
        #endregion
    }
}
