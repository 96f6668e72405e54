/*
 * Plays the head-to-head intro for the SESESE festival game: two character models and their info
 * panels slide in from off-screen, a VS label pops, each side's battle animation starts, and then
 * the game-start request is sent. Slot 0 of battleInfo holds the player, filled by SetMyInfo
 * during OnOpenEvent, and slot 1 holds the opponent, filled by SetUserInfo from a friend's stats
 * and list item. OnOpenEvent resets positions, starts loading both characters and launches the
 * PlayGame coroutine. PlayGame polls until both characters are ready, then runs a fixed chain of
 * timed tweens. ReadyPosition has to run before PlayGame, because the tweens assume the off-screen
 * starting positions it sets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIKFVS2 : NUIBase
{
    #region UI Variable Declaration
    /// <summary>
    /// Index into Managers.kingdomFestival.game; SetMyInfo reads the player's reward level from
    /// this entry.
    /// </summary>
    private const int GAME_SESESE = 1;
    /// <summary>
    /// Only elements 0 (player, left side, negative x) and 1 (opponent, right side, positive x) are
    /// read, so the array needs at least two entries.
    /// </summary>
    public _BattleInfo[] battleInfo;
    /// <summary>
    /// Maps the opponent's weighted score to a reward row in SetUserInfo.
    /// </summary>
    public ClayPMMBene clayPMMBene;
    /// <summary>
    /// Switched on only in PlayGame, after both characters report ready.
    /// </summary>
    public Camera characterCamera;
    /// <summary>
    /// ReadyPosition hides this label and shrinks it to 0.01 scale; PlayGame shows it and scales it
    /// up.
    /// </summary>
    public GameObject objLabelVS;
    #endregion

    #region UI Init
    /// <summary>
    /// The panel starts hidden and sits at zSort depth; the field initializer has already set zSort
    /// to -120 by the time Start runs.
    /// </summary>
    public override void Start()
    {
        base.Start();
        Show(false);
        transform.localPosition = new Vector3(0, 0, zSort);
    }

    /// <summary>
    /// Pressing V replays the intro without reloading the characters: it resets positions and model
    /// origins, picks the player's clip again, gives the same clip number to the opponent and
    /// restarts PlayGame. The background music is also faded out here every frame.
    /// </summary>
    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            ReadyPosition();
            battleInfo[0].characterEx.refModel.transform.localPosition = new Vector3(0f, 0f, 0f);
            battleInfo[1].characterEx.refModel.transform.localPosition = new Vector3(0f, 0f, 0f);

            battleInfo[0].characterEx.SetBattleAnimation(0);
            battleInfo[0].characterEx.LoadNewBattleAnimation();

            // Reads nBattleClipNum only after the player's SetBattleAnimation(0) call, so the
            // opponent is set to the player's clip number.
            battleInfo[1].characterEx.SetBattleAnimation(battleInfo[0].characterEx.nBattleClipNum);
            battleInfo[1].characterEx.LoadNewBattleAnimation();
            StartCoroutine(PlayGame());
        }

        // Once the background track has played for more than 3 seconds, its volume drops by 2 per
        // second. At 60 fps one step is about 0.033. When the current volume is no larger than one
        // step, it is set to 0 so it does not go negative.
        if (Managers.Audio._curBgAudioSrc.time > 3f)
        {
            if (Managers.Audio._curBgAudioSrc.volume > Time.deltaTime * 2f)
            {
                Managers.Audio._BGVolume = Managers.Audio._BGVolume - Time.deltaTime * 2f;
            }
            else
            {
                Managers.Audio._BGVolume = 0f;
            }
        }
    }
    #endregion

    #region UI Method
    private float zSort = -120f;

    /// <summary>
    /// The order matters here. ReadyPosition places the panels before PlayGame tweens them, and the
    /// player's SetBattleAnimation must run before its nBattleClipNum is copied to the opponent.
    /// The player's character is built with StartCreateCharacter, while the opponent only loads its
    /// battle animation and has its friendCamera turned off. _skipSettinBGM is set before ChangeBGM
    /// switches the track.
    /// </summary>
    public override void OnOpenEvent()
    {
        ReadyPosition();
        SetMyInfo();
        battleInfo[0].characterEx.bBattleAnimation = true;
        battleInfo[0].characterEx.SetBattleAnimation(0);
        battleInfo[0].characterEx.StartCreateCharacter();

        battleInfo[1].characterEx.bBattleAnimation = true;
        battleInfo[1].characterEx.SetBattleAnimation(battleInfo[0].characterEx.nBattleClipNum);
        battleInfo[1].characterEx.LoadBattleAnimation();
        battleInfo[1].characterEx.friendCamera.enabled = false;
        StartCoroutine(PlayGame());

        Managers.Audio._skipSettinBGM = true;
        Managers.Audio.ChangeBGM("BG_Event004");
    }

    /// <summary>
    /// Puts both lines at x = ±900 and both level panels at x = ±900. PlayGame tweens from these
    /// off-screen points toward the centre.
    /// </summary>
    private void ReadyPosition()
    {
        this.objLabelVS.SetActive(false);
        this.objLabelVS.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        this.battleInfo[0].spr_Line.transform.localPosition = new Vector3(-900f, -144f, 0f);
        this.battleInfo[1].spr_Line.transform.localPosition = new Vector3(900f, -144f, 0f);
        this.battleInfo[0].txt_Level.transform.parent.localPosition = new Vector3(-900f, 265f, 0f);
        this.battleInfo[1].txt_Level.transform.parent.localPosition = new Vector3(900f, 265f, 0f);
    }

    /// <summary>
    /// The opponent's score is the sum of the four stats, plus half of social and half of
    /// housework, each rounded separately with Mathf.RoundToInt, which rounds .5 to the even
    /// integer. Example: warrior 10, magic 20, social 7, housework 5 gives a sum of 42. Then 3.5
    /// rounds to 4 and 2.5 rounds to 2, so the looked-up score is 48.
    /// </summary>
    public void SetUserInfo(revPck_KFFriendFeature recv, KFScoreItem selectItem)
    {
        int charScore = recv.nWarrior + recv.nMagic + recv.nSocial + recv.nHousework;
        int addscore = (int)Mathf.RoundToInt((float)recv.nSocial * 0.5f) + (int)Mathf.RoundToInt((float)recv.nHousework * 0.5f);
        _FestivalRewardInfo reward = this.clayPMMBene.GetPMMBoneInfoPMOScore(charScore + addscore);
        // With no matching reward row, the opponent's level label and reward icons keep whatever
        // they showed before.
        if (reward != null)
        {
            this.battleInfo[1].txt_Level.text = reward.wIndex.ToString();
            foreach (_FestivalReward data in reward.lstOptions)
            {
                // An option with value 0 is skipped. Otherwise byOpttyp 1 to 4 chooses which of
                // the four reward sprites to set, with the value as the sprite-name suffix; any
                // other type changes nothing.
                switch (data.byOptVal)
                {
                    case 0:
                        break;
                    default:
                        {
                            if (data.byOpttyp == 1)
                            {
                                this.battleInfo[1].spr_Reward1.spriteName = "seIcon_SlotAdd_" + data.byOptVal.ToString();
                            }
                            if (data.byOpttyp == 2)
                            {
                                this.battleInfo[1].spr_Reward2.spriteName = "seIcon_ProbUp_" + data.byOptVal.ToString();
                            }
                            if (data.byOpttyp == 3)
                            {
                                this.battleInfo[1].spr_Reward3.spriteName = "seIcon_PlayTime_" + data.byOptVal.ToString();
                            }
                            if (data.byOpttyp == 4)
                            {
                                this.battleInfo[1].spr_Reward4.spriteName = "seIcon_ScoreAdd_" + data.byOptVal.ToString();
                            }
                        }
                        break;
                }
            }
        }
        this.battleInfo[1].spr_Texture.mainTexture = selectItem.uiTexture.mainTexture;
        this.battleInfo[1].spr_Texture.width = 95;
        this.battleInfo[1].spr_Texture.height = 95;
        this.battleInfo[1].txt_Name.text = selectItem.GetFamilyName();

        // The enemy id, name and icon go to the festival manager only when the chosen item is not
        // the player's own.
        if (selectItem != null)
        {
            if (selectItem.bMyGirl == false)
            {
                Managers.kingdomFestival.strEnemyID = selectItem.friendData.szUserID;
                Managers.kingdomFestival.strEnemyName = selectItem.txtKakaoName.text;
                Managers.kingdomFestival.texEnemyIcon = selectItem.uiTexture.mainTexture;
            }
        }
    }

    /// <summary>
    /// Fills the player's slot. The level comes from the SESESE game's rewordIndex, and the reward
    /// icons come from the festival manager's four option values through SetRewardInfo.
    /// </summary>
    private void SetMyInfo()
    {
        this.battleInfo[0].txt_Level.text = Managers.kingdomFestival.game[GAME_SESESE].rewordIndex.ToString();
        // A cached profile image is used at once. Otherwise a placeholder is shown, and the
        // callback swaps in the image for the returned id once the request finishes.
        if (KakaoManager.Instance.dicProfileImg.ContainsKey(Managers.FamilyData.Userid))
        {
            this.battleInfo[0].spr_Texture.mainTexture = KakaoManager.Instance.GetProfileImg(Managers.FamilyData.Userid);
        }
        else
        {
            this.battleInfo[0].spr_Texture.mainTexture = KakaoManager.Instance.tempImg;
            KakaoManager.Instance.GetProfileImg(Managers.FamilyData.Userid, (_param) =>
                                            {
                                                this.battleInfo[0].spr_Texture.mainTexture = KakaoManager.Instance.GetProfileImg(_param);
                                            }
                                            );
        }
        this.battleInfo[0].spr_Texture.width = 95;
        this.battleInfo[0].spr_Texture.height = 95;
        this.battleInfo[0].txt_Name.text = Managers.FamilyData.FamilyName;
        this.battleInfo[0].SetRewardInfo(Managers.kingdomFestival.optType1, Managers.kingdomFestival.optType2, Managers.kingdomFestival.optType3, Managers.kingdomFestival.optType4);
    }
    #endregion

    #region UI PlayAnimation
    /// <summary>
    /// Timeline after both characters are ready: models slide to x = ±2 and lines to ±151 with
    /// ease-in over 0.6 s. They then settle back to ±1.4 and ±378 with ease-out over 0.3 s while
    /// the VS label grows to 1.8. The player animation starts and the label shrinks back over 0.3
    /// s, and the two level panels slide in 0.2 s apart. The opponent animation follows, and after
    /// 3 s the start request goes out, about 4.3 s in all.
    /// </summary>
    private IEnumerator PlayGame()
    {
        // 애니메이션을 로드 해올때까지 기다린다.
        while (battleInfo[0].characterEx.state != CharacterCustomizingEx.State.Ready)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // These waits poll every 0.2 s with no time limit, so the intro stays here until both
        // characters reach Ready.
        while (battleInfo[1].characterEx.state != CharacterCustomizingEx.State.Ready)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Both bReadyBattle flags must be true at the same moment before the intro continues.
        while (!battleInfo[0].characterEx.bReadyBattle || !battleInfo[1].characterEx.bReadyBattle)
        {
            yield return new WaitForSeconds(0.2f);
        }

        characterCamera.gameObject.SetActive(true);

        battleInfo[0].characterEx.RotationCharacter(new Vector3(0f, 250f, 0f));
        battleInfo[1].characterEx.RotationCharacter(new Vector3(0f, 220f, 0f));
        // A negative x scale mirrors the opponent's model so it faces the player.
        battleInfo[1].characterEx.refModel.transform.localScale = new Vector3(-1f, 1f, 1f);

        float fTime = 0.6f;
        TweenPosition twc = TweenPosition.Begin(battleInfo[0].characterEx.refModel, fTime, new Vector3(-2f, 0f, 0f));
        twc.method = UITweener.Method.EaseIn;

        twc = TweenPosition.Begin(battleInfo[0].spr_Line, fTime, new Vector3(-151f, -144f, 0f));
        twc.method = UITweener.Method.EaseIn;

        twc = TweenPosition.Begin(battleInfo[1].characterEx.refModel, fTime, new Vector3(2f, 0f, 0f));
        twc.method = UITweener.Method.EaseIn;

        twc = TweenPosition.Begin(battleInfo[1].spr_Line, fTime, new Vector3(151f, -144f, 0f));
        twc.method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(fTime);

        fTime = 0.3f;
        twc = TweenPosition.Begin(battleInfo[0].characterEx.refModel, fTime, new Vector3(-1.4f, 0f, 0f));
        twc.method = UITweener.Method.EaseOut;

        twc = TweenPosition.Begin(battleInfo[0].spr_Line, fTime, new Vector3(-378f, -144f, 0f));
        twc.method = UITweener.Method.EaseOut;

        twc = TweenPosition.Begin(battleInfo[1].characterEx.refModel, fTime, new Vector3(1.4f, 0f, 0f));
        twc.method = UITweener.Method.EaseOut;

        twc = TweenPosition.Begin(battleInfo[1].spr_Line, fTime, new Vector3(378f, -144f, 0f));
        twc.method = UITweener.Method.EaseOut;

        this.objLabelVS.SetActive(true);
        ClaySoundManager.Inst.Play("countbegin");

        TweenScale tsTot = TweenScale.Begin(this.objLabelVS, fTime, new Vector3(1.8f, 1.8f, 1.0f));
        yield return new WaitForSeconds(fTime);

        // 세세샤샤 애니메이션 재생시작
        StartCoroutine(this.battleInfo[0].characterEx.PlayAnimation_Battle());

        // This shrink starts without a wait, so it runs alongside the level panel slides below.
        TweenScale ts = TweenScale.Begin(this.objLabelVS, fTime, new Vector3(1f, 1f, 1.0f));

        fTime = 0.2f;
        ClaySoundManager.Inst.Play("ctgo_eft_Baesoo");
        // The player's level panel moves from x = -900 to -378; the opponent's follows 0.2 s
        // later.
        TweenPosition tw0 = TweenPosition.Begin(battleInfo[0].txt_Level.transform.parent.gameObject, fTime, new Vector3(-378, 265f, 0f));
        tw0.steeperCurves = true;
        tw0.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(fTime);
        ClaySoundManager.Inst.Play("ctgo_eft_Baesoo");
        TweenPosition tw1 = TweenPosition.Begin(battleInfo[1].txt_Level.transform.parent.gameObject, fTime, new Vector3(378f, 265f, 0f));
        tw1.steeperCurves = true;
        tw1.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(fTime);
        StartCoroutine(this.battleInfo[1].characterEx.PlayAnimation_Battle());

        // Gives the opponent's battle animation 3 s before the game-start request is sent.
        yield return new WaitForSeconds(3.0f);

        Managers.kingdomFestival.Send_GameStart(eKFGAME.SESESE);

        yield break;
    }
    #endregion
}

#region UI Class Method
/// <summary>
/// Serializable so each side's widgets and character can be assigned in the inspector.
/// </summary>
[Serializable]
public class _BattleInfo
{
    public UILabel txt_Level;
    public UITexture spr_Texture;
    public UILabel txt_Name;

    public UISprite spr_Reward1;
    public UISprite spr_Reward2;
    public UISprite spr_Reward3;
    public UISprite spr_Reward4;

    public GameObject spr_Line;
    public CharacterCustomizingEx characterEx;

    /// <summary>
    /// Only positive values change a sprite, so 0 or a negative value leaves the previous icon.
    /// Example: reward2 = 3 sets "seIcon_ProbUp_3".
    /// </summary>
    public void SetRewardInfo(int reward1, int reward2, int reward3, int reward4)
    {
        if (reward1 > 0)
        {
            this.spr_Reward1.spriteName = "seIcon_SlotAdd_" + reward1.ToString();
        }
        if (reward2 > 0)
        {
            this.spr_Reward2.spriteName = "seIcon_ProbUp_" + reward2.ToString();
        }
        if (reward3 > 0)
        {
            this.spr_Reward3.spriteName = "seIcon_PlayTime_" + reward3.ToString();
        }
        if (reward4 > 0)
        {
            this.spr_Reward4.spriteName = "seIcon_ScoreAdd_" + reward4.ToString();
        }
    }
}
#endregion
