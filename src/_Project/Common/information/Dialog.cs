/*
 * One line of dialogue: speaker ID, data type, text, delay, optional animation and voice, and
 * answers when it is a question. Constructors default animation and voice to empty strings. Clone
 * copies the answers one by one but shares the func delegate. DialogDefine.GetData hands out such
 * clones.
 */
using System.Collections.Generic;
using System;

public class Dialog : ICloneable
{
    public int talker;
    public DialogDataType datatype;
    public string talk;
    public float fDelay;

    public UnityEngine.GUI.WindowFunction func;
    public string szDialogType;

    public string szAnimation;
    public string szVoice;

    /// <summary>
    /// One choice: the shown text plus the type string paired with it from the table.
    /// </summary>
    public class Answer : ICloneable
    {
        public string answer;
        public string type;

        public Answer( string answer, string type )
        {
            this.answer = answer;
            this.type = type;
        }

        public object Clone()
        {
            return new Answer(answer, type);
        }
    }
    public List<Answer> answers = new List<Answer>();

    public Dialog( int talker, DialogDataType datatype, string talk, float fDelay )
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;

        szAnimation = string.Empty;
        szVoice = string.Empty;
    }

    public Dialog(int talker, DialogDataType datatype, string talk, float fDelay, string szAnimation )
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;

        this.szAnimation = szAnimation;
        this.szVoice = string.Empty;
    }

    public Dialog(int talker, DialogDataType datatype, string talk, float fDelay, string szAnimation, string szVoice )
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;

        this.szAnimation = szAnimation;
        this.szVoice = szVoice;
    }

    public object Clone()
    {
        // szDialogType is not copied; GetData sets it on every clone it returns.
        Dialog data = new Dialog(talker, datatype, talk, fDelay, szAnimation, szVoice);
        data.func = func;
        foreach( Answer answer in answers )
        {
            data.answers.Add( answer.Clone() as Answer );
        }
        return data;
    }

    public void RemoveAnswer(string answer)
    {
        // Removes only the first answer whose text matches exactly; with no match the list is
        // unchanged.
        for (int i = 0; i < answers.Count; ++i)
        {
            if (answers[i].answer == answer)
            {
                answers.RemoveAt(i);
                break;
            }
        }
    }

    public override string ToString()
    {
        // Example output: "Question Hello" for a question whose talk is "Hello".
        return string.Format("{0} {1}", datatype.ToString(), talk);
    }

}
