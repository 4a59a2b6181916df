-- Tables and columns that the second part of clsFuncs's SQL needs beyond schema.sql,
-- schema.data.sql and schema.clsFuncs.sql (to be merged into schema.sql).

-- Whether a device's clock is set from the PC and whether it is reached through port
-- forwarding (clsFuncs.UpdateDeviceSyncTimeAndPortForwarding, IsPortForwardingDevice).
ALTER TABLE device ADD COLUMN IF NOT EXISTS AutoSyncTime TINYINT NOT NULL DEFAULT 0;
ALTER TABLE device ADD COLUMN IF NOT EXISTS PortForwarding TINYINT NOT NULL DEFAULT 0;
