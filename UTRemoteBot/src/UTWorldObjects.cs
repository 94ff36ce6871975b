using System;

namespace UTRemoteBot
{
    /// <summary>
    /// Base class, defining common object fields and properties for UTNavPoint and UTItemPoint.
    /// </summary>
    public class UTPoint : UTObject
    {
        /// <summary>
        /// Defaults to false when the message has no Reachable value.
        /// </summary>
        protected bool isReachable = false;
        /// <summary>
        /// Property for obtaining whether the point is reachable by the b ot from its current location.
        /// </summary>
        internal bool IsReachable { get { return isReachable; } }

        /// <summary>
        /// Constructor for the UTPoint class.
        /// </summary>
        internal UTPoint(UTMessage pointMessage) : base(pointMessage)
        {
            // With a null message, reachability stays false.
            if (pointMessage != null)
            {
                // A missing value comes back as "NONE".
                string reachable = pointMessage.GetStringValue("Reachable");
                // Convert.ToBoolean throws FormatException on anything other than "True" or
                // "False", ignoring case.
                if (reachable != "NONE")
                    isReachable = Convert.ToBoolean(reachable);
            }
        }

        /// <summary>
        /// Constructor for the UTPoint class.
        /// </summary>
        internal UTPoint(string id, UTVector location, bool isReachable)
            : base(id, location)
        {
            // Used for path nodes, where the caller supplies reachability.
            this.isReachable = isReachable;
        }
    }

    /// <summary>
    /// This class models an item in the game environment of the type ItemType.
    /// </summary>
    /// <remarks>
    /// An instance of this class stores information about a available item.
    /// </remarks>
    public class UTItem
    {
        /// <summary>
        /// ID of the inventory item, taken from the AIN message.
        /// </summary>
        string id; //The ID, which is necessary for use in commands.
        /// <summary>
        /// Stays at its default value when no name matches or the message is not AIN.
        /// </summary>
        ItemType itemType;
        /// <summary>
        /// The value of the matching name in its own enum, compared against the public type enums
        /// by integer value.
        /// </summary>
        int actualClass;
        /// <summary>
        /// Property for determining the ItemType of this item.
        /// </summary>
        internal ItemType ItemType { get { return itemType; } }
        /// <summary>
        /// Property for getting the actual class/type belonging to the ItemType.
        /// </summary>
        internal int ActualClass { get { return actualClass; } }
        /// <summary>
        /// Constructor for the UTItem class.
        /// </summary>
        /// <param name="invMessage">The message from which to instantiate this object</param>
        internal UTItem(UTMessage invMessage)
        {
            // Any other message type leaves all fields at their defaults.
            if (invMessage != null
                && invMessage.MessageType == "AIN")
            {
                // Classification is by substring of this ID, ignoring case.
                id = invMessage.GetStringValue("ID");

                // Test for Weapon
                String[] itemNames = Enum.GetNames(typeof(UTWeaponName));
                // Weapons are checked first, so an ID containing both a weapon name and an ammo
                // name is classed as a weapon.
                foreach (String itemName in itemNames)
                {
                    // Substring match. The first enum name found in the ID wins, in declaration
                    // order.
                    if (id.ToLower().Contains(itemName.ToLower()))
                    {
                        // Classed as a weapon.
                        itemType = ItemType.Weapon;
                        // The integer value of the name, later compared with WeaponType.
                        actualClass = (int)Enum.Parse(typeof(UTWeaponName), itemName);
                        // Stops at the first match.
                        return;
                    }
                }

                // Now for Ammo
                itemNames = Enum.GetNames(typeof(UTAmmoName));
                // Ammo is checked only if no weapon name matched.
                foreach (String itemName in itemNames)
                {
                    // Same substring rule as for weapons.
                    if (id.ToLower().Contains(itemName.ToLower()))
                    {
                        // Classed as ammo.
                        itemType = ItemType.Ammo;
                        // Compared later with AmmoType.
                        actualClass = (int)Enum.Parse(typeof(UTAmmoName), itemName);
                        // Stops at the first match.
                        return;
                    }
                }

                // Now for Armour
                itemNames = Enum.GetNames(typeof(UTArmourName));
                // Armour is checked only if neither a weapon nor an ammo name matched.
                foreach (String itemName in itemNames)
                {
                    // Same substring rule.
                    if (id.ToLower().Contains(itemName.ToLower()))
                    {
                        // Classed as armour.
                        itemType = ItemType.Armour;
                        // Compared later with ArmourType.
                        actualClass = (int)Enum.Parse(typeof(UTArmourName), itemName);
                        // Stops at the first match.
                        return;
                    }
                }

                // Now for Health items
                itemNames = Enum.GetNames(typeof(UTHealthName));
                // Health is checked last.
                foreach (String itemName in itemNames)
                {
                    // Same substring rule.
                    if (id.ToLower().Contains(itemName.ToLower()))
                    {
                        // Classed as health.
                        itemType = ItemType.Health;
                        // Compared later with HealthType.
                        actualClass = (int)Enum.Parse(typeof(UTHealthName), itemName);
                        // Stops at the first match.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the item if of the ItemType specified; probably not as useful as the overloads.
        /// </summary>
        /// <returns>True if the item is of the type specified; false otherwise.</returns>
        public bool IsItem(ItemType type)
        {
            // Compares the category only.
            if (this.itemType == type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether the item if of the WeaponType specified.
        /// </summary>
        /// <returns>True if the item is of the type specified; false otherwise.</returns>
        public bool IsItem(WeaponType type)
        {
            // The category and the integer value must both match.
            if (this.itemType == ItemType.Weapon && this.actualClass == (int)type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether the item if of the HealthType specified.
        /// </summary>
        /// <returns>True if the item is of the type specified; false otherwise.</returns>
        public bool IsItem(HealthType type)
        {
            // Requires the category to be Health.
            if (this.itemType == ItemType.Health && this.actualClass == (int)type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether the item if of the ArmourType specified.
        /// </summary>
        /// <returns>True if the item is of the type specified; false otherwise.</returns>
        public bool IsItem(ArmourType type)
        {
            // Requires the category to be Armour.
            if (this.itemType == ItemType.Armour && this.actualClass == (int)type)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether the item if of the AmmoType specified.
        /// </summary>
        /// <returns>True if the item is of the type specified; false otherwise.</returns>
        public bool IsItem(AmmoType type)
        {
            // Requires the category to be Ammo.
            if (this.itemType == ItemType.Ammo && this.actualClass == (int)type)
                return true;
            else
                return false;
        }
    }
}
