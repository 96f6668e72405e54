// 엔딩 등급: 패킷의 byte 값을 담아 FamilyData.highistEndingGrade (byte) 로 넘긴다.
public struct GRADE
{
	readonly byte value;

	GRADE(byte value)
	{
		this.value = value;
	}

	public static explicit operator GRADE(byte value)
	{
		return new GRADE(value);
	}

	public static implicit operator byte(GRADE grade)
	{
		return grade.value;
	}
}
