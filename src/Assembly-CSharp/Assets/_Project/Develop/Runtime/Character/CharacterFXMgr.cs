// 캐릭터 이펙트 관리 (EntityMgr 가 가진다)
public class CharacterFXMgr
{
}
