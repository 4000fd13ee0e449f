// 対象オブジェクトの説明文をもらう
// Gives the description text of the object a list row names.
public delegate string GetTargetObjectDescriptionTextDelegate(int objectID, int option);
