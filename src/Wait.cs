/*
 * Shared WaitForSeconds objects that coroutines can yield repeatedly instead of allocating a new
 * one for each wait. Each holds a fixed delay from 0.01 to 5 seconds. Because they are public
 * static fields, reassigning one changes the delay for every caller.
 */
using UnityEngine; 

public class Wait
{
	public static WaitForSeconds S_5   = new WaitForSeconds(5f); 
	public static WaitForSeconds SP_4  = new WaitForSeconds(0.4f);
	public static WaitForSeconds SP_5  = new WaitForSeconds(0.5f);
	public static WaitForSeconds SP_1  = new WaitForSeconds(0.1f);
	public static WaitForSeconds SP_2  = new WaitForSeconds(0.2f);
	public static WaitForSeconds SP_3  = new WaitForSeconds(0.3f);
	public static WaitForSeconds SP_2_5= new WaitForSeconds(0.25f);
	public static WaitForSeconds S_1   = new WaitForSeconds(1f);
	public static WaitForSeconds S_2   = new WaitForSeconds(2f);
	public static WaitForSeconds S_4   = new WaitForSeconds(4f);
	public static WaitForSeconds SP_01 = new WaitForSeconds(0.01f);
	public static WaitForSeconds SP_04 = new WaitForSeconds(0.04f);
	public static WaitForSeconds SP_05 = new WaitForSeconds(0.05f);
	public static WaitForSeconds SP_06 = new WaitForSeconds(0.06f);
}
