/*
 * Shows a monster blocking a hit. Enter stops the current animation, shows a marker and the damage
 * number, and may insert a low-health dialog for the running event. It then plays _Block or goes
 * to MonsterDeath. Execute waits for the clip to end and picks MonsterIdle or MonsterDeath from HP
 * and nFighting, and Exit reports the state through funcStateEnd.
 */
using UnityEngine;
using System.Text;

public sealed class MonsterBlock : FSMState<EntityFSM> {
	private static readonly MonsterBlock instance = new MonsterBlock();
	private MonsterBlock () { }

	public static MonsterBlock Instance { get { return instance; }}

	public override void Enter (EntityFSM m) {

        if (m.funcStateEnter != null)
            m.funcStateEnter(this);

        m.ownerAnimaion.Stop();

        // The number appears one unit above the entity's origin, and the marker half a unit above
        // that.
        Vector3 pos = m.OwnerEntity.entityGO.transform.position;
        pos.y += 1;

        Color col = UICommon.Color(0, 192, 255, 255);

        Damage.Add(pos + new Vector3(0, 0.5f, 0), ";", col);
        // A fully blocked hit (zero damage) shows only the marker.
        if (m.nDAMAGE != 0)
        {
            Damage.Add(pos, m.nDAMAGE.ToString(), col);
        }

        // This is health after this hit's damage and is used only for the dialog thresholds; the
        // death check below reads m.HP itself.
        float calculatedHP = m.HP - m.nDAMAGE;
        if (m.IsMonster && calculatedHP > 0)
        {
            if (Managers.eventMgr != null)
            {
                if (Managers.eventMgr.m_Excuter.m_ExcuteEvent != null)
                {
                    string str = "";

                    if (Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex >= 10000)
                        str = "Event";
                    else
                        str = "Event0";

                    // Builds the dialog key: index 7 gives Event007, index 42 gives Event042, and
                    // index 10005 with NPC 3 gives Event10005_3.
                    StringBuilder strEvent = new StringBuilder(str);

                    if (Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex > 9)
                        strEvent.Append(Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex);
                    else
                        strEvent.Append("0" + Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex);

                    if (Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwEventIndex >= 10000)
                        strEvent.Append(string.Format("_{0}", Managers.eventMgr.m_Excuter.m_ExcuteEvent.m_EventInfo.dwNPCID));

                    // Example: MaxHP 100, HP 70 and damage 30 give 40 percent, so _50 is appended
                    // if TalkHp50 is still false. Setting the flag keeps that line from playing
                    // again while it stays set.
                    float percentHP = (calculatedHP / m.MaxHP) * 100.0f;

                    if(!m.TalkHp50 && percentHP > 30 && percentHP < 50 )
                    {
                        m.TalkHp50 = true;
                        strEvent.Append("_50");
                        Managers.uiDialog.SetDialog(strEvent.ToString(), DialogExcuteType.InsertExcute);
                    }
                    else if(!m.TalkHp30 && percentHP > 0 && percentHP <= 30)
                    {
                        m.TalkHp30 = true;
                        strEvent.Append("_30");
                        Managers.uiDialog.SetDialog(strEvent.ToString(), DialogExcuteType.InsertExcute);
                    }
                }               
            }            
        }
        if (m.HP <= 0 || m.nFighting<=0) {
            m.ChangeState(MonsterDeath.Instance);
        } else {
            m.SetAnimation(m.GetEntityPrefix() + m.GetName() + "_Block", false);
        }

        UIManager.Inst.ngChatting.BattleMessage(true, m, true, false);
    }
    public override void Execute (EntityFSM m) {
        if (!m.GetAnimaion().isPlaying)
		{
			if (m.HP > 0 && m.nFighting > 0) {
                m.ChangeState(MonsterIdle.Instance);
			} else {
                m.ChangeState(MonsterDeath.Instance);
            }
            return;
		}
	}
	public override void Exit (EntityFSM m) {
        if (m.funcStateEnd != null)
            m.funcStateEnd(this);
    }
}
