/*
 * Lets views expose their root GameObject through one shared property.
 */
using UnityEngine;

public interface IUIView
{
	GameObject mainRoot { get; }
}
