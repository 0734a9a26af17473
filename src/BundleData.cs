/*
 * Serializable record tying a bundle id to the skin ids it grants.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BundleData
{
    public string m_id;
    public List<int> m_skins;
}
