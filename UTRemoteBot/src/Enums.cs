/*
 * Pairs each public item enum with an internal UT-named enum whose members carry the same numbers,
 * so a value under one naming lines up with the other by number alone. The remaining enums give
 * bot skins, team colours, firing state and output verbosity.
 */
namespace UTRemoteBot
{
    public enum WeaponType
    {
        None = 0,
        ImpactHammer = 1,
        Enforcer = 2,
        Translocator = 3,
        GESBioRifle = 4,
        ShockRifle = 5,
        PulseGun = 6,
        Ripper = 7,
        Minigun = 8,
        FlakCannon = 9,
        SniperRifle = 10,
        RocketLauncher = 11,
        WarheadLauncher = 12,
    }

    /// <summary>
    /// Two names share 4, so parsing either text gives the same value, and turning 4 back into text
    /// can yield either name.
    /// </summary>
    internal enum UTWeaponName
    {
        None = 0,
        ImpactHammer = 1,
        Enforcer = 2,
        Translocator = 3,
        ut_bio_Rifle = 4,
        GESBioRifle = 4,
        ShockRifle = 5,
        PulseGun = 6,
        Ripper = 7,
        Minigun2 = 8,
        UT_FlakCannon = 9,
        SniperRifle = 10,
        UT_Eightball = 11,
        WarheadLauncher = 12,
    }

    public enum HealthType
    {
        None = 0,
        MediBox = 1,
        HealthVial = 2,
        BigKegOHealth = 3,
    }

    /// <summary>
    /// The numbers match HealthType, but there is no 0 member, so a default value has no name here.
    /// </summary>
    internal enum UTHealthName
    {
        MedBox = 1,
        HealthVial = 2,
        HealthPack = 3,
    }

    public enum ArmourType
    {
        None = 0,
        ThighPads = 1,
        ChestArmour = 2,
        ShieldBelt = 3,
        MultiplyDamage = 4,
    }

    internal enum UTArmourName
    {
        ThighPads = 1,
        Armor = 2,
        ShieldBelt = 3,
        UDamage = 4,
    }

    /// <summary>
    /// Each number equals a WeaponType value, for example BulletBox 10 as SniperRifle and
    /// RocketPack 11 as RocketLauncher, and there is no 0 member.
    /// </summary>
    internal enum UTAmmoName
    {
        RocketPack = 11,
        MiniAmmo = 8,
        FlakAmmo = 9,
        ShockCore = 5,
        PAmmo = 6,
        BulletBox = 10,
        BladeHopper = 7,
        BioAmmo = 4,
    }

    public enum ItemType
    {
        None = 0,
        Weapon = 1,
        Ammo = 2,
        Health = 3,
        Armour = 4,
    }

    public enum BotSkin
    {
        Blake = 0,
        Ramirez = 1,
        Necrotic = 2,
        Malcom = 3,
        Drake = 4,
        Bruce = 5,
        Brock = 6,
        Matrix = 7,
        Lauren = 8,
        Vixen = 9,
        Tara = 10,
        Aryss = 11,
        Cathode = 12,
        Anna = 13,
        Jayce = 14,
        Visse = 15,
        Idina = 16,
        Tensor = 17,
        Vector = 18,
        Fury = 19,
        Lilith = 20,
        Xan = 21,
        /// <summary>
        /// The next skin number after Xan.
        /// </summary>
        MakuHuman = 22
    }

    public enum BotColour
    {
        Red = 0,
        Blue = 1,
        Green = 2,
        Gold = 3,
        /// <summary>
        /// With White also 255, a value of 255 converted to text may print as either name.
        /// </summary>
        None = 255,
        /// <summary>
        /// The colour that is no team, sharing 255 with None.
        /// </summary>
        White = 255
    }

    public enum FireType
    {
        None = 0,
        Firing = 1,
        AltFiring = 2,
    }

    public enum OutputLevel
    {
        /// <summary>
        /// Values rise with verbosity, so levels can be compared numerically.
        /// </summary>
        None = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }
}
