-- The read models that the program maps as views (AppDbContextModel), created with the schema of a
-- new database (AppDbContext.CreateViews runs each statement of this file on its own). Plain SQL
-- that PostgreSQL and SQL Server both take: quoted names, CONCAT, STRING_AGG, 'true'/'false'.

-- One row per order with the names of its client, city, district, channel, reasons, users, teams,
-- services, work times and its current (not cancelled) invoice.
CREATE VIEW "OrderDetailVM" AS
SELECT o."OrderCode", o."EvaluationFinishCode", o."PendingCode", o."AgentCode", o."VisitDate", o."DiscountType", o."CityCode",
    o."DistrictCode", o."IsUrgent", o."IsAssign", o."CancelReasonCode", o."IsCancel", o."IsFinish", o."ReturnReasonCode", o."IsReopen",
    o."ReopenNotes", o."ReopenDate", o."ReopenBy", o."IsFree", o."Notes", o."CreatedDate", o."CreatedBy", o."UpdatedDate", o."UpdatedBy",
    o."ChannelCode", o."AssignDate", o."AssignBy", o."CancelDate", o."CancelBy", o."FinishDate", o."FinishBy", o."TeamCode",
    o."IsConfirmed", o."ConfirmedBy", o."ConfirmedDate", o."DiscountAmount", o."OfferCode", o."OfferNotes",
    d."DistrictName", c."CityName", a."AgentName", a."Mobile", a."Email",
    creator."Name" AS "CreationUser", updater."Name" AS "UpdateUser", rr."ReturnReasonName", cr."CancelReasonName",
    CASE WHEN l."OrderLocationCode" IS NULL THEN NULL ELSE CONCAT(l."Lat", ',', l."Lng") END AS "Map",
    CASE WHEN o."IsFinish" = 'true' AND o."IsCancel" = 'false' THEN 1 ELSE 0 END AS "CanReOpen",
    o."DiscountAmountAdd", ch."ChannelName",
    teams."TeamNames", services."Names" AS "Services", teams."WorkTimes",
    pt."PaymentTypeName",
    CASE WHEN i."InvoiceCode" IS NULL THEN NULL ELSE CONCAT(i."Total", '#', i."Tax", '#', i."Net") END AS "TotalTaxNet",
    finisher."Name" AS "FinishUser",
    services."Names" AS "ServicesName",
    assigner."Name" AS "AssignUser", o."IsReview", o."TeamStatus", o."TeamStatusNotes",
    i."Discount", i."ExternalId", i."SendDate"
FROM "TbOrders" o
JOIN "TbAgents" a ON a."AgentCode" = o."AgentCode"
LEFT JOIN "TbCities" c ON c."CityCode" = o."CityCode"
LEFT JOIN "TbDistricts" d ON d."DistrictCode" = o."DistrictCode"
LEFT JOIN "TbChannels" ch ON ch."ChannelCode" = o."ChannelCode"
LEFT JOIN "TbReturnReasons" rr ON rr."ReturnReasonCode" = o."ReturnReasonCode"
LEFT JOIN "TbCancelReasons" cr ON cr."CancelReasonCode" = o."CancelReasonCode"
LEFT JOIN "TbUsers" creator ON creator."Id" = o."CreatedBy"
LEFT JOIN "TbUsers" updater ON updater."Id" = o."UpdatedBy"
LEFT JOIN "TbUsers" finisher ON finisher."Id" = o."FinishBy"
LEFT JOIN "TbUsers" assigner ON assigner."Id" = o."AssignBy"
LEFT JOIN (SELECT ot."OrderCode", STRING_AGG(t."TeamName", ', ') AS "TeamNames", STRING_AGG(w."WorkTime", ', ') AS "WorkTimes"
    FROM "TbOrderTeams" ot LEFT JOIN "TbTeams" t ON t."TeamCode" = ot."TeamCode" LEFT JOIN "TbWorkTimes" w ON w."WorkTimeCode" = ot."WorkTimeCode"
    GROUP BY ot."OrderCode") teams ON teams."OrderCode" = o."OrderCode"
LEFT JOIN (SELECT os."OrderCode", STRING_AGG(s."ServiceName", ', ') AS "Names"
    FROM "TbOrderServices" os JOIN "TbServices" s ON s."ServiceCode" = os."ServiceCode"
    GROUP BY os."OrderCode") services ON services."OrderCode" = o."OrderCode"
LEFT JOIN "TbOrderLocations" l ON l."OrderLocationCode" =
    (SELECT MIN(x."OrderLocationCode") FROM "TbOrderLocations" x WHERE x."OrderCode" = o."OrderCode")
LEFT JOIN "TbInvoices" i ON i."InvoiceCode" =
    (SELECT MAX(x."InvoiceCode") FROM "TbInvoices" x WHERE x."OrderCode" = o."OrderCode" AND x."IsCancel" = 'false')
LEFT JOIN "TbPaymentTypes" pt ON pt."PaymentTypeCode" = i."PaymentTypeCode";

-- One row per invoice and service line of its order.
CREATE VIEW "VwInvoice" AS
SELECT pt."PaymentTypeName", i."InvoiceCode", i."OrderCode", i."PaymentTypeCode", i."Total", i."Tax", i."Net", i."Notes",
    i."CreatedDate", i."CreatedBy", o."VisitDate", s."ServiceName", s."ServiceCode", a."AgentName", a."Mobile", a."Email",
    c."CityName", line."Price", line."Notes" AS "Expr1", COALESCE(i."Discount", 0) AS "Discount",
    COALESCE(i."DiscountAdd", 0) AS "DiscountAdd", o."OfferNotes", i."IsCancel", o."OfferCode"
FROM "TbInvoices" i
JOIN "TbOrders" o ON o."OrderCode" = i."OrderCode"
JOIN "TbInvoiceServices" line ON line."OrderCode" = i."OrderCode"
JOIN "TbServices" s ON s."ServiceCode" = line."ServiceCode"
JOIN "TbAgents" a ON a."AgentCode" = o."AgentCode"
LEFT JOIN "TbCities" c ON c."CityCode" = o."CityCode"
LEFT JOIN "TbPaymentTypes" pt ON pt."PaymentTypeCode" = i."PaymentTypeCode";

-- One row per order with its client's mobile and its work times joined by commas.
CREATE VIEW "VwOrder" AS
SELECT o."OrderCode", a."Mobile", o."VisitDate",
    COALESCE((SELECT STRING_AGG(w."WorkTime", ',') FROM "TbOrderTeams" ot JOIN "TbWorkTimes" w ON w."WorkTimeCode" = ot."WorkTimeCode"
        WHERE ot."OrderCode" = o."OrderCode"), '') AS "WorkTimes",
    o."IsCancel", o."IsFinish", o."IsReopen"
FROM "TbOrders" o
JOIN "TbAgents" a ON a."AgentCode" = o."AgentCode";

-- One row per campaign and customer, with the customer's mobile.
CREATE VIEW "VwCampaignAgent" AS
SELECT ca."CampaignCode", a."Mobile", cp."StartDate", cp."IsSent", cp."SendNow", cp."IsActive", cp."IsDeleted"
FROM "TbCampaignAgents" ca
JOIN "TbCampaigns" cp ON cp."CampaignCode" = ca."CampaignCode"
JOIN "TbAgents" a ON a."AgentCode" = ca."AgentCode";
