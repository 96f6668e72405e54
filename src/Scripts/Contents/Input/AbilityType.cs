/// <summary>
/// Names the integer ids of every ability, stat counter and item option used by Ability and the
/// game tables, and maps between related ids: add-on options 103-123 back to the base stat they
/// raise, limit ids 91-102 to display strings, and base stats 11-26 to a cap from the equipped pet.
/// Ids 1-30 are core stats and ratings, 31-70 are job and subject tallies, 71-77 are body and other
/// values, 82-88 are bonuses, 91-102 are limits and 103-123 are add-on options, while AbilityCount,
/// one past the highest id, sizes Ability's type table. A second block gives alternate names for
/// the same ids.
/// </summary>
internal static class AbilityType
{
    /// <summary>
    /// Zero means no ability; GetAbilityAddOnType and GetAbilityLimit also return 0 when nothing
    /// applies.
    /// </summary>
    public const int None = 0;

    /// <summary>
    /// Core stats 1-9 each have a matching add-on option in 103-111.
    /// </summary>
    public const int Stamina = 1;

    public const int Strength = 2;

    public const int Intelligence = 3;

    public const int Grace = 4;

    public const int Charm = 5;

    public const int Morality = 6;

    public const int Faith = 7;

    public const int Destiny = 8;

    public const int Sensitivity = 9;

    /// <summary>
    /// Stress (10) has no add-on id and no limit id.
    /// </summary>
    public const int Stress = 10;

    /// <summary>
    /// Combat stats 11-16 are the first types GetAbilityLimit can cap, through limit ids 91-96.
    /// </summary>
    public const int Attackskill = 11;

    public const int Attackpower = 12;

    public const int Defence = 13;

    public const int Magicskill = 14;

    public const int Magicpower = 15;

    public const int Magicdefence = 16;

    /// <summary>
    /// Ratings 17-20 fall inside the 11-26 range that GetAbilityLimit checks, but they map to no
    /// limit id, so their cap is always 0.
    /// </summary>
    public const int WarriorEstimate = 17;

    public const int MagicEstimate = 18;

    public const int SocialEstimate = 19;

    public const int HouseworkEstimate = 20;

    /// <summary>
    /// Skills 21-26 map to limit ids 97-102 and to add-on ids 118-123.
    /// </summary>
    public const int Manner = 21;

    public const int Art = 22;

    public const int Speech = 23;

    public const int Cook = 24;

    public const int Cleaning = 25;

    public const int Personality = 26;

    /// <summary>
    /// Values 27-30 fall outside every mapping in this class.
    /// </summary>
    public const int PrinceConnection = 27;

    public const int FatherConnection = 28;

    public const int ButlerConnection = 29;

    public const int Motherhood = 30;

    /// <summary>
    /// Counts 31-45 pair one-to-one, in the same order, with the success tallies 46-60, which are
    /// 15 higher.
    /// </summary>
    public const int houseworkCount = 31;

    public const int nannyCount = 32;

    public const int innCount = 33;

    public const int farmCount = 34;

    public const int churchCount = 35;

    public const int cookCount = 36;

    public const int woodcutterCount = 37;

    public const int beautyCount = 38;

    public const int plastereringCount = 39;

    public const int hunterCount = 40;

    public const int graveCount = 41;

    public const int tutorCount = 42;

    public const int hofCount = 43;

    public const int npubCount = 44;

    public const int nclubCount = 45;

    /// <summary>
    /// Each success tally is 15 above its matching count.
    /// </summary>
    public const int houseworkSuccess = 46;

    public const int nannySuccess = 47;

    public const int innSuccess = 48;

    public const int farmSuccess = 49;

    public const int churchSuccess = 50;

    public const int cookSuccess = 51;

    public const int woodcutterSuccess = 52;

    public const int beautySuccess = 53;

    public const int plastereringSuccess = 54;

    public const int hunterSuccess = 55;

    public const int graveSuccess = 56;

    public const int tutorSuccess = 57;

    public const int hofSuccess = 58;

    public const int npubSuccess = 59;

    public const int nclubSuccess = 60;

    /// <summary>
    /// Counts 61-70 cover the named subjects.
    /// </summary>
    public const int scienceCount = 61;

    public const int poemCount = 62;

    public const int theologyCount = 63;

    public const int armyCount = 64;

    public const int fencingCount = 65;

    public const int fightCount = 66;

    public const int magicCount = 67;

    public const int mannersCount = 68;

    public const int pictureCount = 69;

    public const int danceCount = 70;

    /// <summary>
    /// Breast, Hip, Height and Weight (71-74) are the only dword types in Ability; every other id
    /// below AbilityCount is a word.
    /// </summary>
    public const int Breast = 71;

    public const int Hip = 72;

    public const int Height = 73;

    public const int Weight = 74;

    public const int PersonalConnection = 75;

    public const int MonsterKillCount = 76;

    public const int Obesity = 77;

    /// <summary>
    /// Ids 78-81 have no constant here.
    /// </summary>
    public const int MagicDance = 82;

    public const int EscapeSuccess = 83;

    public const int HPrecovery = 84;

    public const int MPrecovery = 85;

    public const int EduCostReduce = 86;

    public const int AlbaExtraMoney = 87;

    public const int StressReduce = 88;

    /// <summary>
    /// Each limit id is its base stat plus 80 for stats 11-16 and plus 76 for stats 21-26; for
    /// example, AttackPowerLimit (92) caps Attackpower (12).
    /// </summary>
    public const int AttackSkillLimit = 91;

    public const int AttackPowerLimit = 92;

    public const int DefenceLimit = 93;

    public const int MagicSkillLimit = 94;

    public const int MagicPowerLimit = 95;

    public const int MagicDefenceLimit = 96;

    public const int MannerLimit = 97;

    public const int ArtLimit = 98;

    public const int SpeechLimit = 99;

    public const int CookLimit = 100;

    public const int CleaningLimit = 101;

    public const int PersonalityLimit = 102;

    /// <summary>
    /// Add-on ids 103-123 follow stat order but skip Stress, the ratings and 27-30;
    /// GetAbilityAddOnType turns each one back into its base stat.
    /// </summary>
    public const int StaminaAdd = 103;

    public const int StrengthAdd = 104;

    public const int IntelligenceAdd = 105;

    public const int GraceAdd = 106;

    public const int CharmAdd = 107;

    public const int MoralityAdd = 108;

    public const int FaithAdd = 109;

    public const int DestinyAdd = 110;

    public const int SensitivityAdd = 111;

    public const int AttackSkillAdd = 112;

    public const int AttackPowerAdd = 113;

    public const int DefenceAdd = 114;

    public const int MagicSkillAdd = 115;

    public const int MagicPowerAdd = 116;

    public const int MagicDefenceAdd = 117;

    public const int MannerAdd = 118;

    public const int ArtAdd = 119;

    public const int SpeechAdd = 120;

    public const int CookAdd = 121;

    public const int CleaningAdd = 122;

    public const int PersonalityAdd = 123;

    /// <summary>
    /// One past the highest id. Ability marks types 0 to 123 as word from this value, so raising it
    /// grows that table.
    /// </summary>
    public const int AbilityCount = 124;

    // NGEstimate, NGBuff 가 쓰는 이름
    public const int SaveHp = Stamina;
    public const int SaveMp = Strength;
    public const int IQ = Intelligence;
    public const int Graceful = Grace;
    public const int Luck = Destiny;
    public const int Sensitivty = Sensitivity;
    public const int AttackSkill = Attackskill;
    public const int AttackPower = Attackpower;
    public const int MagicSkill = Magicskill;
    public const int MagicPower = Magicpower;
    public const int MagicDefence = Magicdefence;
    /// <summary>
    /// These four alias the rating ids 17-20.
    /// </summary>
    public const int W_Ability = WarriorEstimate;
    public const int M_Ability = MagicEstimate;
    public const int S_Ability = SocialEstimate;
    public const int H_Ability = HouseworkEstimate;
    public const int Tact = Art;
    public const int Talk = Speech;
    public const int Cooking = Cook;
    public const int Clean = Cleaning;
    public const int Makeup = Personality;
    /// <summary>
    /// EstimateValue1-4 alias values 27-30.
    /// </summary>
    public const int EstimateValue1 = PrinceConnection;
    public const int EstimateValue2 = FatherConnection;
    public const int EstimateValue3 = ButlerConnection;
    public const int EstimateValue4 = Motherhood;

    /// <summary>
    /// Returns the extra cap the equipped pet gives a stat in 11-26, or 0. It finds the pet table
    /// row that matches the equipped item's id and level, takes that row's first basic option type,
    /// and scans the option's four slots for the stat's limit id.
    /// </summary>
    public static int GetAbilityLimit(int type)
    {
        int result = 0;
        // The type must be in range and a pet must be in the equipped slot; otherwise the result
        // stays 0.
        if (type >= 11 && type <= 26 && EntityMgr.Instance.playerInventory.PetItemList.ContainsKey((short)Managers.FamilyData.byEquipPetSlot))
        {
            EquipItem equipItem = EntityMgr.Instance.playerInventory.PetItemList[(short)Managers.FamilyData.byEquipPetSlot];
            if (equipItem != null)
            {
                int wBasicOptionType = 0;
                // The first row whose pet id and level both match wins. With no match, the option
                // key stays 0 and is still looked up.
                foreach (GameTableStruct.PET_TABLE petTable in Managers.table.m_tbl_Pet.Values)
                {
                    if ((long)petTable.dwPetID == equipItem.dwItemID && petTable.bPetLv == equipItem.byLevel)
                    {
                        wBasicOptionType = petTable.wBasicOptionType1;
                        break;
                    }
                }
                GameTableStruct.PETOPTION_TABLE petOption = null;
                if (Managers.table.m_tbl_PetOption.TryGetValue(wBasicOptionType, out petOption))
                {
                    int num = 0;
                    // Translates the stat to its limit id, for example 12 to 92. Ids 17-20 have no
                    // case here and leave num at 0.
                    switch (type)
                    {
                    case 11:
                        num = 91;
                        break;

                    case 12:
                        num = 92;
                        break;

                    case 13:
                        num = 93;
                        break;

                    case 14:
                        num = 94;
                        break;

                    case 15:
                        num = 95;
                        break;

                    case 16:
                        num = 96;
                        break;

                    case 21:
                        num = 97;
                        break;

                    case 22:
                        num = 98;
                        break;

                    case 23:
                        num = 99;
                        break;

                    case 24:
                        num = 100;
                        break;

                    case 25:
                        num = 101;
                        break;

                    case 26:
                        num = 102;
                        break;
                    }
                    // Slots are checked from 1 to 4, and the first one holding the limit id
                    // supplies the value.
                    if (num != 0)
                    {
                        if (petOption.bAOptionType01 == num)
                        {
                            result = petOption.bAOptionValue01;
                        }
                        else if (petOption.bAOptionType02 == num)
                        {
                            result = petOption.bAOptionValue02;
                        }
                        else if (petOption.bAOptionType03 == num)
                        {
                            result = petOption.bAOptionValue03;
                        }
                        else if (petOption.bAOptionType04 == num)
                        {
                            result = petOption.bAOptionValue04;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Maps an add-on option id to the base stat it raises, for example 113 to Attackpower (12).
    /// Any id outside 103-123 gives None (0).
    /// </summary>
    public static int GetAbilityAddOnType(int type)
    {
        int result = 0;
        switch (type)
        {
        case 103:
            result = 1;
            break;

        case 104:
            result = 2;
            break;

        case 105:
            result = 3;
            break;

        case 106:
            result = 4;
            break;

        case 107:
            result = 5;
            break;

        case 108:
            result = 6;
            break;

        case 109:
            result = 7;
            break;

        case 110:
            result = 8;
            break;

        case 111:
            result = 9;
            break;

        // Add-on ids go on from 111 to 112 while the base stats jump from 9 to 11, so Stress has
        // no add-on.
        case 112:
            result = 11;
            break;

        case 113:
            result = 12;
            break;

        case 114:
            result = 13;
            break;

        case 115:
            result = 14;
            break;

        case 116:
            result = 15;
            break;

        case 117:
            result = 16;
            break;

        case 118:
            result = 21;
            break;

        case 119:
            result = 22;
            break;

        case 120:
            result = 23;
            break;

        case 121:
            result = 24;
            break;

        case 122:
            result = 25;
            break;

        case 123:
            result = 26;
            break;
        }
        return result;
    }

    /// <summary>
    /// Returns the display name of a limit id by reusing its base stat's string at 10000 plus the
    /// stat. For example, 92 reads 10012, the same id Ability.GetAbilityString(12) uses, and
    /// unknown ids give an empty string.
    /// </summary>
    public static string GetLimitAbilityString(int type)
    {
        string result = string.Empty;
        switch (type)
        {
        case 91:
            result = StringDefine.Get(10011);
            break;

        case 92:
            result = StringDefine.Get(10012);
            break;

        case 93:
            result = StringDefine.Get(10013);
            break;

        case 94:
            result = StringDefine.Get(10014);
            break;

        case 95:
            result = StringDefine.Get(10015);
            break;

        case 96:
            result = StringDefine.Get(10016);
            break;

        case 97:
            result = StringDefine.Get(10021);
            break;

        case 98:
            result = StringDefine.Get(10022);
            break;

        case 99:
            result = StringDefine.Get(10023);
            break;

        case 100:
            result = StringDefine.Get(10024);
            break;

        case 101:
            result = StringDefine.Get(10025);
            break;

        case 102:
            result = StringDefine.Get(10026);
            break;
        }
        return result;
    }
}
