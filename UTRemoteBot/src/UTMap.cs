using System;
using System.Collections.Generic;

namespace UTRemoteBot
{
    /// <summary>
    /// An object modelling the map for the current game environment.
    /// </summary>
    /// <remarks>
    /// Please do not access this class directly, instead you should use RemoteBot.LevelMap.
    /// </remarks> 
    /// <example>
    /// The example below shows you how to find the nearest SniperRifle in the game environment.
    /// <code>
    /// UTItemPoint sniperItemPoint = LevelMap.GetNearestItem(WeaponType.SniperRifle);
    /// </code>
    /// </example>
    public class UTMap
    {
        /// <summary>
        /// Filled once during ParseVisInfo and exposed directly, so callers can change it.
        /// </summary>
        List<UTNavPoint> navList = new List<UTNavPoint>();
        /// <summary>
        /// Filled once, only from SINV messages.
        /// </summary>
        List<UTItemPoint> itemList = new List<UTItemPoint>();
        /// <summary>
        /// The default origin for the nearest-point queries.
        /// </summary>
        UTBotSelfState theBot;

        /// <summary>
        /// Returns a list containing all UTNavPoint objects extracted from the worldserver at the beginning of the game.
        /// </summary>
        public List<UTNavPoint> NavPoints { get { return navList; } }
        /// <summary>
        /// Returns a list containing all UTItemPoint objects extracted from the worldserver at the beginning of the game.
        /// </summary>
        public List<UTItemPoint> InvItems { get { return itemList; } }
        
        /// <summary>
        /// The overall constructor for the UTMap class.
        /// </summary>
        internal UTMap(UTBotSelfState theBot)
        {
            // The bot's location is read at the time of each query, not stored here.
            this.theBot = theBot;
        }

        /// <summary>
        /// Parses the server dump for map initialisation, instantiating each UTPoint found.
        /// </summary>
        internal void ParseVisInfo(UTVisConnection visCommunicator)
        {
            // Holds one line per loop pass.
            string line = "";

            // Reads until a null or empty line arrives, or an END message.
            while (true)
            {
                // Blocks on the socket until a line arrives.
                line = visCommunicator.ReadLine();
                // A null or empty line ends parsing.
                if (line == null || line == "")
                {
                    // Stops parsing.
                    break;
                }

                // One message is built per line.
                UTMessage message = new UTMessage(line);
                // NAV lines become navigation points.
                if (message.MessageType == "NAV")
                {
                    // Reachability is taken from the message.
                    UTNavPoint p = new UTNavPoint(message);
                    // Added in the order received.
                    navList.Add(p);
                }
                else if (message.MessageType == "SINV")
                {
                    // Only SINV lines become item points. INV lines are ignored here.
                    UTItemPoint p = new UTItemPoint(message);
                    // Added in the order received.
                    itemList.Add(p);
                }

                // END stops reading, even if more lines are waiting.
                if (message.MessageType == "END")
                {
                    // Stops parsing.
                    break;
                }
            }
        }

        /// <summary>
        /// Navigation points are checked before items, so a duplicate ID resolves to the navigation
        /// point.
        /// </summary>
        internal UTVector GetLocationFromID(string id)
        {
            // Compares IDs ignoring case.
            foreach (UTNavPoint nav in navList)
            {
                // Invariant culture, ignoring case.
                if (nav.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Returns the first match.
                    return nav.Location;
                }
            }
            // Item points are checked only if no navigation point matched.
            foreach (UTItemPoint item in itemList)
            {
                // Same comparison as above.
                if (item.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Returns the first match.
                    return item.Location;
                }
            }
            // Null means the ID is unknown. GetPathTo then sends nothing.
            return null;
        }

        /// <summary>
        /// Returns the UTNavPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTNavPoint GetNearestNavPoint()
        {
            // Measures from the bot's current location.
            return GetNearestNavPoint(theBot.Location, null);
        }


        /// <summary>
        /// Returns the UTNavPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTNavPoint GetNearestNavPoint(UTNavPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestNavPoint(theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the UTNavPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTNavPoint GetNearestNavPoint(UTVector location)
        {
            // No point is excluded.
            return GetNearestNavPoint(location, null);
        }


        /// <summary>
        /// Returns the UTNavPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTNavPoint GetNearestNavPoint(UTVector location, UTNavPoint toExclude)
        {
            // Null is returned when the list is empty, or when the only point is the excluded one.
            UTNavPoint nearestSharedPoint = null;
            // -1 means no candidate has been found yet, because real distances are never negative.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentNavPointDistance;

            // Linear scan. On equal distances the earlier point in the list is kept, because the
            // comparison is strict.
            foreach (UTNavPoint m in navList)
            {
                // The distance is computed even for the excluded point.
                currentNavPointDistance = m.Location.DistanceFrom(location);
                // Exclusion compares references, so it only excludes the same instance taken from
                // this list.
                if (m != toExclude && (currentNavPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                {
                    // New nearest point.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentNavPointDistance;
                }
            }

            // Null if no point qualified.
            return nearestSharedPoint;
        }

        

        /// <summary>
        /// Returns the UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItemPoint()
        {
            // Measures from the bot's current location.
            return GetNearestItemPoint(theBot.Location, null);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItemPoint(UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItemPoint(theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItemPoint(UTVector location)
        {
            // No point is excluded.
            return GetNearestItemPoint(location, null);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItemPoint(UTVector location, UTItemPoint toExclude)
        {
            // Same scan as for navigation points, but over the item list.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // On equal distances the earlier item is kept.
            foreach (UTItemPoint m in itemList)
            {
                // The distance is computed for every item.
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // Exclusion compares references.
                if (m != toExclude && (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                {
                    // New nearest item.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if there are no items.
            return nearestSharedPoint;
        }

        /// <summary>
        /// Returns the UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(ItemType type)
        {
            
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, null);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(ItemType type, UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(ItemType type, UTVector location)
        {
            // No point is excluded.
            return GetNearestItem(type, location, null);
        }


        /// <summary>
        /// Returns the UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(ItemType type, UTVector location, UTItemPoint toExclude)
        {
            // Only items of the given category are considered.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // Scans every item.
            foreach (UTItemPoint m in itemList)
            {
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // The best distance is updated only when the type matches, so nearer items of
                // other types do not hide a match.
                if ((m != toExclude && 
                    (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                    && m.IsItem(type))
                {
                    // Nearest matching item so far.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if no item of this type exists.
            return nearestSharedPoint;
        }



        /// <summary>
        /// Returns the weapon UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(WeaponType type)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, null);
        }


        /// <summary>
        /// Returns the weapon UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(WeaponType type, UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the weapon UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(WeaponType type, UTVector location)
        {
            // No point is excluded.
            return GetNearestItem(type, location, null);
        }


        /// <summary>
        /// Returns the weapon UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(WeaponType type, UTVector location, UTItemPoint toExclude)
        {
            // Matches both the category and the weapon value.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // Scans every item.
            foreach (UTItemPoint m in itemList)
            {
                // Distance from the given location.
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // The best distance changes only for a matching weapon.
                if ((m != toExclude && 
                    (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                    && m.IsItem(type))
                {
                    // Nearest matching weapon so far.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if no such weapon exists.
            return nearestSharedPoint;
        }


        /// <summary>
        /// Returns the health UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(HealthType type)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, null);
        }


        /// <summary>
        /// Returns the health UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(HealthType type, UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the health UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(HealthType type, UTVector location)
        {
            // No point is excluded.
            return GetNearestItem(type, location, null);
        }


        /// <summary>
        /// Returns the health UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(HealthType type, UTVector location, UTItemPoint toExclude)
        {
            // Matches both the category and the health value.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // Scans every item.
            foreach (UTItemPoint m in itemList)
            {
                // Distance from the given location.
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // The best distance changes only for a match.
                if ((m != toExclude && 
                    (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                    && m.IsItem(type))
                {
                    // Nearest match so far.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if none exists.
            return nearestSharedPoint;
        }


        /// <summary>
        /// Returns the ammo UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(AmmoType type)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, null);
        }


        /// <summary>
        /// Returns the ammo UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(AmmoType type, UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the ammo UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(AmmoType type, UTVector location)
        {
            // No point is excluded.
            return GetNearestItem(type, location, null);
        }


        /// <summary>
        /// Returns the ammo UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(AmmoType type, UTVector location, UTItemPoint toExclude)
        {
            // Matches both the category and the ammo value.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // Scans every item.
            foreach (UTItemPoint m in itemList)
            {
                // Distance from the given location.
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // The best distance changes only for a match.
                if ((m != toExclude && 
                    (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                    && m.IsItem(type))
                {
                    // Nearest match so far.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if none exists.
            return nearestSharedPoint;
        }


        /// <summary>
        /// Returns the armour UTItemPoint instance nearest to the current location of this bot; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(ArmourType type)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, null);
        }


        /// <summary>
        /// Returns the armour UTItemPoint instance nearest to the current location of this bot, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(ArmourType type, UTItemPoint toExclude)
        {
            // Measures from the bot's current location.
            return GetNearestItem(type, theBot.Location, toExclude);
        }


        /// <summary>
        /// Returns the armour UTItemPoint instance nearest to the specified location; does not exclude any points.
        /// </summary>
        public UTItemPoint GetNearestItem(ArmourType type, UTVector location)
        {
            // No point is excluded.
            return GetNearestItem(type, location, null);
        }


        /// <summary>
        /// Returns the armour UTItemPoint instance nearest to the specified location, assuming it is not the one to exclude.
        /// </summary>
        public UTItemPoint GetNearestItem(ArmourType type, UTVector location, UTItemPoint toExclude)
        {
            // Matches both the category and the armour value.
            UTItemPoint nearestSharedPoint = null;
            // -1 means nothing has been found yet.
            float nearestSharedPointDistance = -1;
            // Distance of the point being checked.
            float currentSharedPointDistance;

            // Scans every item.
            foreach (UTItemPoint m in itemList)
            {
                // Distance from the given location.
                currentSharedPointDistance = m.Location.DistanceFrom(location);
                // The best distance changes only for a match.
                if ((m != toExclude && 
                    (currentSharedPointDistance < nearestSharedPointDistance || nearestSharedPointDistance < 0))
                    && m.IsItem(type))
                {
                    // Nearest match so far.
                    nearestSharedPoint = m;
                    // New best distance.
                    nearestSharedPointDistance = currentSharedPointDistance;
                }
            }

            // Null if none exists.
            return nearestSharedPoint;
        }
    }
}
