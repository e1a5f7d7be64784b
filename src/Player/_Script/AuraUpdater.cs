using UnityEngine;

// Insite 오라 이펙트: 플레이어를 따라다니고, 오라 범위만큼 넓다.
public class AuraUpdater : MonoBehaviour
{
    public Transform    _OwnerTrans;        // Player Transform Ref.
    public Transform    _Trans;             // Aura Transform Ref.

    public void Initialize( Player Owner, float Range )
    {
        _OwnerTrans = Owner.transform;
        _Trans      = transform;

        _Trans.position = _OwnerTrans.position;
        ResetScale( Range );
    }

    // Range 는 반지름 ( MonsterManager.GetMonstersByRange 와 같음 ), 오라 원본 크기는 1
    public void ResetScale( float Range )
    {
        _Trans.localScale = new Vector3( Range * 2f, 1f, Range * 2f );
    }

    public void LateUpdate()
    {
        if( null == _OwnerTrans )
        {
            return;
        }

        _Trans.position = _OwnerTrans.position;
    }
}
