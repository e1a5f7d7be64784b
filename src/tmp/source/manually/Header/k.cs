using UnityEngine;

class k
{
}
