/*
 * Returns a PacketGroupAttribute for the given data packet type and path, after scanning the
 * type's public properties for a getter whose return type derives from CoreWrapper_w or is an
 * array of such a type.
 */
using System;
using System.Reflection;
using IxreLor;


namespace Controls {
class DataGroupForType{
  
    public static PacketGroupAttribute Group(Type t, string path){
    
        PacketGroupAttribute adg = null;
        
        PropertyInfo[] pInfoArray = t.GetProperties();

        foreach(PropertyInfo propInfo in pInfoArray){
            Type retType = propInfo.GetGetMethod().ReturnType;

            // && binds before ||, so an array matches only when its element type derives from
            // CoreWrapper_w, while a non-array return type is tested on its own.
            if(retType.IsArray && retType.GetElementType().IsSubclassOf(typeof(CoreWrapper_w)) 
                || retType.IsSubclassOf(typeof(CoreWrapper_w)) ){

                adg = new PacketGroupAttribute(t, path);
                break;
            }
        }
        if(adg == null){
            adg = new PacketGroupAttribute(t, path);
        }
        return adg;
    }
} // DataGroupForType class
} // namespace
