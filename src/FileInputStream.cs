/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
using UnityEngine;

class FileInputStream
{
	public FileInputStream()
	{
	}
}
