/*
 * Adds only an InStorageDate to everything InChsStorage holds.
 */
using System;

namespace CalmeVik.GBMMS.Model
{
    public class InChsStorageHistory : InChsStorage
    {
        public DateTime InStorageDate { get; set; }
    }
}
