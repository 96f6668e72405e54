// 앨범을 새로 읽는 까닭 (NGAlbum.RefreshAlbumData)
public enum eEndingSeq
{
	NORMAL_ENDING,
}
