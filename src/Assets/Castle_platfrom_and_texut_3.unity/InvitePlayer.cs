// 초대 캐릭터의 초대 정보
public class InvitePlayer
{
}
