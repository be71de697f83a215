namespace BlueLink.Base {
    /// <summary>
    /// Identitify class of a Signiture
    /// </summary>
    public enum SignatureClassType { ClassNone, ClassUUID, ClassSID, ClassPID};
}
