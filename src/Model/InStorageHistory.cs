/*
 * Adds only InStorageDate to everything InStorage holds.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class InStorageHistory : InStorage
    {
        public DateTime InStorageDate { get; set; }
    }
}
