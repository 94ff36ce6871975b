namespace UTRemoteBot
{
    /// <summary>
    /// An enumeration of all available shootable ammo types.
    /// </summary>
    public enum AmmoType
    {
        /// <summary>
        /// The values are not contiguous. They are matched against item classes by integer value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Value 2.
        /// </summary>
        Enforcer = 2,
        /// <summary>
        /// Value 4.
        /// </summary>
        GESBioRifle = 4,
        /// <summary>
        /// Value 5.
        /// </summary>
        ShockRifle = 5,
        /// <summary>
        /// Value 6.
        /// </summary>
        PulseGun = 6,
        /// <summary>
        /// Value 7.
        /// </summary>
        Ripper = 7,
        /// <summary>
        /// Value 8.
        /// </summary>
        Minigun = 8,
        /// <summary>
        /// Value 9.
        /// </summary>
        FlakCannon = 9,
        /// <summary>
        /// Value 10.
        /// </summary>
        SniperRifle = 10,
        /// <summary>
        /// Value 11.
        /// </summary>
        RocketLauncher = 11,
        /// <summary>
        /// Value 12.
        /// </summary>
        WarheadLauncher = 12,
    }
}
