/*
 * Holds the shared 1 January 1900 date that file-time checks treat as unset.
 */
namespace ZenraTra.General
{
    using System;

    public static class GeneralDefaults
    {
        //--------------------------------------------------------
        public static DateTime DateVoid => dtVoid;

        public static readonly DateTime dtVoid = new DateTime(1900, 1, 1);
    }
}
