-- The tables and columns that the procedures' SQL uses. Dates are text 'yyyy-MM-dd HH:mm:ss'.
CREATE TABLE MailMensaje (
  EmpresaId INTEGER NOT NULL,
  MailMensajeId INTEGER NOT NULL,
  MailMensajeFechaHoraEnvio TEXT,
  MailMensajeEntradaSalida TEXT,
  MailMensajeProcesado INTEGER,
  PRIMARY KEY (EmpresaId, MailMensajeId)
);

CREATE TABLE MailMensajeAdjuntos (
  EmpresaId INTEGER NOT NULL,
  MailMensajeId INTEGER NOT NULL,
  MailMensajeBodyAttachmentId INTEGER NOT NULL,
  MailMensajeBodyAttachmentFileN TEXT,
  MailMensajeBodyAttachmentFileT TEXT,
  PRIMARY KEY (EmpresaId, MailMensajeId, MailMensajeBodyAttachmentId)
);

CREATE TABLE SobreEE (
  EmpresaId INTEGER NOT NULL,
  SobreEEId INTEGER NOT NULL,
  SobreEEEstado TEXT,
  SobreEEExterno INTEGER,
  SobreeEENomArch TEXT,
  PRIMARY KEY (EmpresaId, SobreEEId)
);

CREATE TABLE FEFactura (
  EmpresaId INTEGER NOT NULL,
  FEFechaAlta TEXT NOT NULL,
  FECabId INTEGER NOT NULL,
  SobreEEId INTEGER,
  FEIDUnico TEXT,
  PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId)
);

CREATE TABLE Parm (
  ParmCod TEXT NOT NULL PRIMARY KEY,
  ParmValor TEXT
);
