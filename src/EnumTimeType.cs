/*
 * Names four time units with fixed values 0 through 3, seconds to days.
 */
using UnityEngine;

public enum EnumTimeType
{
	Seconds = 0,  
	Minutes = 1,  
	Hours = 2,    
	Days  = 3,    
}
