/*
 * Holds one board slot's vehicle level, where 0 marks an empty slot.
 */
using UnityEngine;


//车辆的数值类型
public class GridData : MonoBehaviour
{
    public int Level;//车等级

    public GridData()
    {
    }
}
