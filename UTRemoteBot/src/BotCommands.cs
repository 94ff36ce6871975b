using System;

namespace UTRemoteBot
{
    /// <summary>
    /// This class provides a bot with a collection of commands to perform actions in the game environment and 
    /// control its movement.
    /// </summary>
    /// <remarks>
    /// An instance of this class can be obtained by your bot, through its BotCommands property, for use when performing  
    /// actions.
    /// </remarks>
    /// <example>
    /// The following example shows how to perform bot commands
    /// <code>
    /// class MyBot : RemoteBot
    /// {
    ///     protected override void PerformActions()
    ///     {
    ///         BotCommands.Shoot(new UTVector(100, 100, 100), false);
    ///         BotCommands.RunTo("PlayerStart27");
    ///     }
    /// }
    /// </code>
    /// </example>
    public class BotCommands
    {
        /// <summary>
        /// Connection that every command string is sent through.
        /// </summary>
        UTConnection gameCommunicator; //An instance of the game connection object.
        /// <summary>
        /// The map is used only to resolve a target ID to a location when requesting a path.
        /// </summary>
        UTMap map; //The UTMap instance.
        /// <summary>
        /// The bot's own state is used to look up inventory item IDs when changing weapon.
        /// </summary>
        UTBotSelfState theBot;
        /// <summary>
        /// Used internally by the UTRemoteBot library to initialise the BotCommands class.
        /// </summary>
        internal BotCommands(UTConnection gameCommunicator, UTMap map, UTBotSelfState theBot)
        {
            // The library creates this object after both server connections succeed, so these
            // references are already set up.
            this.gameCommunicator = gameCommunicator;
            this.map = map;
            this.theBot = theBot;
        }

        /// <summary>
        /// Makes the bot shoot its gun at a specified location in the map, with its primary or alternate fire.
        /// </summary>
        public void Shoot(UTVector location, bool useAltFire)
        {
            // Builds a command such as "shoot {location <vector>} {alt False}". The vector's
            // ToString output goes into the braces unchanged.
            string command = "shoot {location " + location + "} " +
                        (useAltFire ? "{alt True}" : "{alt False}");
            gameCommunicator.SendMessage(command);
        }

        /// <summary>
        /// Makes the bot shoot its gun at a specified map entity, with its primary or alternate fire.
        /// </summary>
        public void Shoot(UTVector location, string targetID, bool useAltFire)
        {
            // The target ID is sent as given and is not checked against the map.
            string command = "shoot {location " + location + "} {target " + targetID + "} " +
                        (useAltFire ? "{alt True}" : "{alt False}");
            gameCommunicator.SendMessage(command);
        }

        /// <summary>
        /// Makes the bot shoot its gun at a specified map entity, with its primary or alternate fire.
        /// </summary>
        public void Shoot(UTObject targetObject, bool useAltFire)
        {
            // Takes the location and ID from the object, so it must not be null.
            string command = "shoot {location " + targetObject.Location + "} {target " + targetObject.ID + "} " +
                        (useAltFire ? "{alt True}" : "{alt False}");
            gameCommunicator.SendMessage(command);
        }

        /// <summary>
        /// Sends the ID as given. The server decides how to handle an ID it does not know.
        /// </summary>
        public void RunTo(string targetID)
        {
            gameCommunicator.SendMessage("runto {target " + targetID + "}");
        }

        /// <summary>
        /// Sends the location's string form in place of a target ID.
        /// </summary>
        public void RunTo(UTVector location)
        {
            gameCommunicator.SendMessage("runto {location " + location + "}");
        }

        /// <summary>
        /// Uses only the object's ID, not its location.
        /// </summary>
        public void RunTo(UTObject toObject)
        {
            gameCommunicator.SendMessage("runto {target " + toObject.ID + "}");
        }
        /// <summary>
        /// The bot strafes to the location while keeping its focus on the entity with this ID.
        /// </summary>
        public void StrafeTo(UTVector location, string targetID)
        {
            gameCommunicator.SendMessage("strafe {location " + location + "} {target " + targetID + "}");
        }
        /// <summary>
        /// Instructs the bot to strafe to a location while keep their focus of their gun on another.
        /// </summary>
        public void StrafeTo(UTVector location, UTVector targetAt)
        {
            // Uses "focus" with a location, where the other overloads use "target" with an ID.
            gameCommunicator.SendMessage("strafe {location " + location + "} {focus " + targetAt + "}");
        }
        /// <summary>
        /// Instructs the bot to strafe to a location while keep their focus of their gun on another.
        /// </summary>
        public void StrafeTo(UTObject locationObject, UTObject targetObject)
        {
            // Sends the location of the first object and the ID of the second.
            gameCommunicator.SendMessage("strafe {location " + locationObject.Location + "} {target " + targetObject.ID + "}");
        }

        /// <summary>
        /// Instructs the bot to stop their current movement.
        /// </summary>
        public void StopMovement()
        {
            // Stops movement only. Shooting needs StopShooting.
            gameCommunicator.SendMessage("stop");
        }
        /// <summary>
        /// Instructs the bot to stop shooting their gun.
        /// </summary>
        public void StopShooting()
        {
            // Stops shooting only. Movement is not affected.
            gameCommunicator.SendMessage("stopshoot");
        }

        /// <summary>
        /// Rotates the bot a set number of degrees (between 0 and 180).
        /// </summary>
        public void RotateBy(int degrees)
        {
            // Scales degrees so that a full turn of 360 maps to 65535. For example, 90 gives
            // 16383.75, which is truncated to 16383. Inputs outside 0..180 are not clamped and scale
            // in the same way.
            int val = (int) (degrees / 360.0 * 65535.0);
            // The scaled amount is sent as a relative turn.
            gameCommunicator.SendMessage("rotate {amount " + val + "}");
        }

        /// <summary>
        /// Turns to face the entity with this ID.
        /// </summary>
        public void RotateTo(string targetID)
        {
            gameCommunicator.SendMessage("turnto {target " + targetID + "}");
        }

        /// <summary>
        /// Absolute turn. It uses the same scaling as RotateBy and sets only the middle component
        /// of the rotation.
        /// </summary>
        public void RotateTo(int degrees)
        {
            // For example, 45 degrees gives 8191.875, which is truncated to 8191.
            int val = (int)(degrees / 360.0 * 65535.0);
            gameCommunicator.SendMessage("turnto {rotation 0," + val + ",0}");
        }

        /// <summary>
        /// Turns to face a world location.
        /// </summary>
        public void RotateTo(UTVector location)
        {
            gameCommunicator.SendMessage("turnto {Location " + location + "}");
        }

        /// <summary>
        /// Turns to face the object, using only its ID.
        /// </summary>
        public void RotateTo(UTObject toObject)
        {
            gameCommunicator.SendMessage("turnto {target " + toObject.ID + "}");
        }
        /// <summary>
        /// Changes the bots weapon to another of its collection.
        /// </summary>
        public void ChangeWeapon()
        {
            // Lets the server pick the best weapon.
            gameCommunicator.SendMessage("changeweapon {best}");
        }

        /// <summary>
        /// Changes the bots weapon to another of its collection.
        /// </summary>
        public void ChangeWeapon(WeaponType type)
        {
            // The inventory lookup signals a weapon that is not held by returning an empty string.
            String ID = theBot.GetInventoryItemID(type);
            // Nothing is sent when the weapon is not held.
            if (ID != "")
                gameCommunicator.SendMessage("changeweapon {" + ID + "}");
        }
        /// <summary>
        /// Instructs the bot to jump.
        /// </summary>
        public void Jump()
        {
            // Sends a single jump command.
            gameCommunicator.SendMessage("jump");
        }
        /// <summary>
        /// The text is inserted as given and sent with global scope. A brace in the text would
        /// become part of the command syntax.
        /// </summary>
        public void SendChatMessage(string message)
        {
            gameCommunicator.SendMessage("message {text " + message + "} {global true}");
        }

        /// <summary>
        /// Sends the victory animation command.
        /// </summary>
        public void PerformVictoryDance()
        {
            gameCommunicator.SendMessage("victory");
        }
        /// <summary>
        /// bool.ToString gives "True" or "False".
        /// </summary>
        public void SetWalk(bool useWalkSpeed)
        {
            // True switches the bot to walking speed, false to its normal speed.
            gameCommunicator.SendMessage("setwalk {walk " + useWalkSpeed.ToString() + "}");
        }

        /// <summary>
        /// The server's reply arrives later as a path message carrying this request ID. It is
        /// handed to PathReceieved.
        /// </summary>
        public void GetPathTo(string requestID, UTVector toLocation)
        {
            // The caller chooses requestID so it can match the reply to this request.
            gameCommunicator.SendMessage("getpath {location " + toLocation + "} {id " + requestID + "}");
        }

        /// <summary>
        /// Requests a path to the object's location, not to its ID.
        /// </summary>
        public void GetPathTo(string requestID, UTObject toObject)
        {
            // Uses the same command format as the location overload.
            gameCommunicator.SendMessage("getpath {location " + toObject.Location + "} {id " + requestID + "}");
        }

        /// <summary>
        /// The ID is resolved locally through the map, ignoring case. Navigation points are
        /// searched first, then item points.
        /// </summary>
        public void GetPathTo(string requestID, string targetID)
        {
            // Returns null when no point in the map has this ID.
            UTVector targetPos = map.GetLocationFromID(targetID);
            // When the ID is not found, nothing is sent, so no path reply will arrive for this
            // requestID.
            if (targetPos != null) {
                // The resolved location is sent, so the server never sees the ID itself.
                gameCommunicator.SendMessage("getpath {location " + targetPos + "} {id " + requestID + "}");
            }
        }

    }
}
