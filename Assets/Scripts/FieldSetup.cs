/*
 * Stores a field's type, a goto field number and an object placed on it, and returns each
 * unchanged through a getter.
 */
using UnityEngine;

public class FieldSetup : MonoBehaviour
{

    public FieldClass.FieldType fieldType;
    public int gotoFieldInt;
    public GameObject objectOnField;


    public FieldClass.FieldType getFieldType()
    {
        return fieldType;
    }
    
    public int getGotoField()
    {
        return gotoFieldInt;
    }

    public GameObject getObjectOnField()
    {
        return objectOnField;
    }
}
