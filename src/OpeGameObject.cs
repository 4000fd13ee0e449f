// Finds the game object that an NGUI debug script step sends OnClick to.
public delegate UnityEngine.GameObject OpeGameObject();
