using System;

namespace UTRemoteBot
{
    public class Starter
    {

        #region Main method - Runs the code

        [STAThread]
        public static void Main(string[] args)
        {
            RemoteUserBot myBot = new RemoteUserBot(
                            "UserBot",                  // Bot Name
                            BotSkin.MakuHuman,          // Bot body model
                            BotColour.White,            // Bot Body colour
                            args.Length > 0 ? args[0] : "classroom.example"); // PC to connect to, from the first argument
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
