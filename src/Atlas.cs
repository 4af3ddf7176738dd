/*
 * Loads every sprite under the Resources path Atlas/ui_role when the component wakes, and serves
 * them from one dictionary keyed by sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Atlas : Singleton<Atlas>
{
    private string path = "Atlas/";
    //角色图片数据
    public Dictionary<string, Sprite> m_roles = new Dictionary<string, Sprite>();

    protected override void Awake()
    {
        // Singleton's Awake sets Instance first, so other scripts can reach this loader.
        base.Awake();
        Sprite[] roles;
        roles = Resources.LoadAll<Sprite>(path + "ui_role");
        for (int i = 0; i < roles.Length; i++)
        {
            // Dictionary.Add throws if two sprites share a name.
            m_roles.Add(roles[i].name, roles[i]);
        }
        roles = null;
    }

    //角色的图片数据
    public Dictionary<string, Sprite> UIRolesSprites
    {
        get { return m_roles; }
    }
}
