/*
 * Holds one subtotal row: an amount, a reference number, a subtotal and a total amount, all as
 * plain auto-properties with no logic of their own.
 */
using ETRIMP_BusinessLogic;
using Entities;
using ElraDor.Helper;

namespace ETRIMP_MatchingDocumentsApp.Model
{
    public class SubTotolEntity : ObservableObject
    {
     
        public decimal Amount { get; set; }
        public string ReferenceNo { get; set; }
        public decimal Subtotal { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
