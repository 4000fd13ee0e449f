/*
 * Shows an item icon as a window object that stays hidden after creation and can be moved and
 * re-skinned. ChangeSprite looks up the icon sprite name for an item number and scales the window
 * to the sprite's size.
 */
using UnityEngine;

public class AlchemyPotItem : AlchemyWindowBase
{
    public AlchemyPotItem()
    {
    }


    public override void Init()
    {
    }


    protected override void PostCreate()
    {
        base.PostCreate();
        // The pot item starts hidden; callers must show it themselves.
        SetActivity(false);
    }


    public void UpdatePosition(Vector3 pos)
    {
        gameObject.transform.position = pos;
    }


    protected override void PreCreate()
    {
        base.PreCreate();
        IgnoreRootTrs = false;
    }

    public void ChangeSprite(int item_no)
    {
        // The scale is the sprite's outer size times 2.5, with z left at 1. For example, a 32 by
        // 20 outer rect gives a localScale of (80, 50, 1).
        float num = 2.5f;
        string iconName = string.Empty;
        itemicon.GetIconSpriteName(ref iconName,item_no);
        UISprite sprite = windowPrefabTag.GetComponent<UISprite>();
        sprite.spriteName = iconName;
        Vector3 size = Vector3.one;
        size.x = (float)sprite.sprite.outer.width * num;
        size.y = (float)sprite.sprite.outer.height * num;
        windowPrefabTag.gameObject.transform.localScale = size;
    }
}
