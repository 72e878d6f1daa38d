using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

// Lets a save file hold only the types that GameData is made of, so a changed file can't build any other object.
public class SaveBinder : SerializationBinder
{
    static Type[] savedTypes = { typeof(GameData), typeof(VenueData), typeof(VenueUpgradeData), typeof(SingerUpgradeData), typeof(List<VenueData>), typeof(List<VenueUpgradeData>), typeof(List<SingerUpgradeData>) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type type in savedTypes)
        {
            // Only the full name is matched and assemblyName is ignored. Any type not listed
            // throws, which stops the whole load.
            if (type.FullName == typeName)
            {
                return type;
            }
        }
        throw new SerializationException("A save file can't hold " + typeName);
    }
}
