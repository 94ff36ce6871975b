using System;

namespace UTRemoteBot
{
    /// <summary>
    /// This class models a UTPoint containing an item of the type ItemType.
    /// </summary>
    /// <remarks>
    /// An instance of this class stores information about a available item.
    /// </remarks>
    public class UTItemPoint : UTPoint
    {
        /// <summary>
        /// Stays at its default value if no name matches or the message type is not INV or SINV.
        /// </summary>
        ItemType itemType;
        /// <summary>
        /// The value of the matched name in its own enum.
        /// </summary>
        int actualClass;
        /// <summary>
        /// Property for determining the ItemType of this item point.
        /// </summary>
        internal ItemType ItemType { get { return itemType; } }
        /// <summary>
        /// Property for getting the actual class/type belonging to the ItemType.
        /// </summary>
        internal int ActualClass { get { return actualClass; } }

        /// <summary>
        /// Constructor for the UTItemPoint class.
        /// </summary>
        internal UTItemPoint(UTMessage invMessage) : base(invMessage)
        {
            // Only INV and SINV messages are classified. The map creates points from SINV
            // messages.
            if (invMessage != null
                && (invMessage.MessageType == "INV" || invMessage.MessageType == "SINV"))
            {
                // Test for Weapon
                String[] itemNames = Enum.GetNames(typeof(UTWeaponName));
                // Same order and substring rule as UTItem: weapons, ammo, armour, then health.
                foreach (String itemName in itemNames)
                {
                    // Uses the ID set by the base constructor.
                    if (id.ToLower().Contains(itemName.ToLower()))
                    {
                        // Classed as a weapon.
                        itemType = ItemType.Weapon;
                        // Compared later with WeaponType.
                        actualClass = (int)Enum.Parse(typeof(UTWeaponName), itemName);
                        // Stops at the first match.
                        return;
                    }
                }

                // Now for Ammo
                itemNames = Enum.GetNames(typeof(UTAmmoName));
                // Ammo is checked only when no weapon name matched.
                foreach (String itemName in itemNames)
                {
                    // Same substring rule.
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
                // Armour is checked next.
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
