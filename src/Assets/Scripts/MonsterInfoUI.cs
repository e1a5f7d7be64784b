/*
 * Fills three text meshes for the chosen monster: its name in the current UI language, its current
 * and max HP, and its four resist values.
 */
using UnityEngine;

// 선택한 몬스터 정보 화면
public class MonsterInfoUI : MonoBehaviour
{
    public TextMesh _txtName;
    public TextMesh _txtHp;
    public TextMesh _txtResist;

    public static string s_STRING_HP = "HP ";
    public static string s_STRING_RESIST = "Elec {0:0}  Fire {1:0}  Ice {2:0}  Wind {3:0}";

    public void SetMonsterInfomation(MonsterAI Monster)
    {
        if (eLanguage.Korea == GamePlayUIManager.s_Inst._eLanguage)
            _txtName.text = Monster._Data.cNameK;
        else
            _txtName.text = Monster._Data.cNameE;

        // Both HP values are cut to whole numbers, so 37.8 of 100 reads "HP 37 / 100".
        _txtHp.text = s_STRING_HP + ((int)Monster._CurrHP).ToString() + " / " + ((int)Monster._MaxHP).ToString();
        _txtResist.text = string.Format(s_STRING_RESIST, Monster._ElecResist, Monster._FireResist, Monster._IceResist, Monster._WindResist);
    }
}
